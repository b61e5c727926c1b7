/*
 * Moves and resizes four walls bounding a rectangle, indexed top, right, bottom, left in walls.
 * Each wall root holds a Rigidbody2D and the position, and its first child holds the scale. Update
 * reads the current rectangle back from the top and right walls. Deformation, a coroutine, moves
 * walls by velocity while interpolating child scales over t seconds, then snaps and stops them.
 * Default runs it to a fixed rectangle at the origin.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WallSizeController : MonoBehaviour
{
    public Vector2 wallSize = new Vector2(32.0f, 20.0f);
    public Vector2 wallPostion = new Vector2(0.0f, 0.0f);
    /// <summary>
    /// Wall thickness: it is the thin side of each child scale and adjusts the lengths.
    /// </summary>
    public float bold;
    public GameObject[] walls = new GameObject[4];

    //WallTop
    //WallRight
    //WallBottom
    //WallLeft
    bool isMooving;
    void Update()
    {
        // This reverses the scale rule in Deformation: top length is size.x - bold and right
        // length is size.y + bold, so adding or subtracting bold recovers the size.
        wallSize = new Vector2(walls[0].transform.GetChild(0).localScale.x + bold, walls[1].transform.GetChild(0).localScale.y - bold);
        // The top wall sits at pos.x and the right wall at pos.y, so together they give the
        // centre.
        wallPostion = new Vector2(walls[0].transform.position.x, walls[1].transform.position.y);
    }

    public IEnumerator Deformation(Vector2 pos, Vector2 size, float t)
    {
        WallsInfo[] wallsInfos = {
            new WallsInfo(walls[0].GetComponent<Rigidbody2D>(), walls[0].transform.position, walls[0].transform.GetChild(0).localScale),
            new WallsInfo(walls[1].GetComponent<Rigidbody2D>(), walls[1].transform.position, walls[1].transform.GetChild(0).localScale),
            new WallsInfo(walls[2].GetComponent<Rigidbody2D>(), walls[2].transform.position, walls[2].transform.GetChild(0).localScale),
            new WallsInfo(walls[3].GetComponent<Rigidbody2D>(), walls[3].transform.position, walls[3].transform.GetChild(0).localScale),
        };
        Debug.Log(-size.x/2 - wallsInfos[3].startMyPos.x);
        // Velocity is displacement divided by t, so the physics step moves each wall about to its
        // target in t seconds. For example, with pos (0,0), size (40,24), the top wall at (0,10)
        // and t 2, the velocity is (0,1).
        wallsInfos[0].rb2D.velocity = new Vector2(pos.x - wallsInfos[0].startMyPos.x, size.y / 2 + pos.y - wallsInfos[0].startMyPos.y) / t;
        wallsInfos[1].rb2D.velocity = new Vector2(size.x / 2 + pos.x - wallsInfos[1].startMyPos.x, pos.y - wallsInfos[1].startMyPos.y) / t;
        wallsInfos[2].rb2D.velocity = new Vector2(pos.x - wallsInfos[2].startMyPos.x, -size.y / 2 + pos.y - wallsInfos[2].startMyPos.y) / t;
        wallsInfos[3].rb2D.velocity = new Vector2(-size.x / 2 + pos.x - wallsInfos[3].startMyPos.x, pos.y - wallsInfos[3].startMyPos.y) / t;

        float finishTimer = 0;
        // Time.deltaTime drives the timer, so the last frame may overshoot or fall short; the snap
        // after the loop corrects this.
        while (finishTimer <= t)
        {
            // Lengths interpolate linearly from the starting scale; thickness becomes bold
            // immediately.
            walls[0].transform.GetChild(0).localScale = new Vector2(wallsInfos[0].startMyScale.x + (size.x - bold - wallsInfos[0].startMyScale.x) * finishTimer / t, bold);
            walls[1].transform.GetChild(0).localScale = new Vector2(bold, wallsInfos[1].startMyScale.y + (size.y + bold - wallsInfos[1].startMyScale.y) * finishTimer / t);
            walls[2].transform.GetChild(0).localScale = new Vector2(wallsInfos[2].startMyScale.x + (size.x - bold - wallsInfos[2].startMyScale.x) * finishTimer / t, bold);
            walls[3].transform.GetChild(0).localScale = new Vector2(bold, wallsInfos[3].startMyScale.y + (size.y + bold - wallsInfos[3].startMyScale.y) * finishTimer / t);
            Debug.Log(wallsInfos[3].rb2D.velocity.x.ToString()+","+ walls[3].transform.localPosition.x.ToString());
            finishTimer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        walls[0].transform.GetChild(0).localScale = new Vector2(size.x-bold, bold);
        walls[1].transform.GetChild(0).localScale = new Vector2(bold, size.y + bold);
        walls[2].transform.GetChild(0).localScale = new Vector2(size.x - bold, bold);
        walls[3].transform.GetChild(0).localScale = new Vector2(bold, size.y + bold);
        // Each wall lands on the midpoint of its side. For example, pos (0,0) with size (40,24)
        // puts the top wall at (0,12) and the right wall at (20,0).
        walls[0].transform.position = new Vector2(pos.x, pos.y + size.y / 2);
        walls[1].transform.position = new Vector2(pos.x + size.x / 2, pos.y);
        walls[2].transform.position = new Vector2(pos.x, pos.y - size.y / 2);
        walls[3].transform.position = new Vector2(pos.x - size.x / 2, pos.y);
        foreach(WallsInfo wallsInfo in wallsInfos)
        {
            // Without zeroing, the bodies would keep moving past the target.
            wallsInfo.rb2D.velocity = new Vector2(0, 0);
        }
    }
    public void Default(float t)
    {
        // Default starts the coroutine itself; callers using Deformation directly need
        // StartCoroutine.
        StartCoroutine(Deformation(new Vector2(0.0f, 0.0f), new Vector2(39.9f, 24.5f), t));
    }
    /// <summary>
    /// Records each wall's body, position and child scale when Deformation starts. Velocities and
    /// interpolation use these starting values rather than live ones.
    /// </summary>
    class WallsInfo
    {
        public Rigidbody2D rb2D;
        public Vector2 startMyPos;
        public Vector2 startMyScale;
        public WallsInfo(Rigidbody2D rb2D, Vector2 startMyPos, Vector2 startMyScale)
        {
            this.rb2D = rb2D;
            this.startMyPos = startMyPos;
            this.startMyScale = startMyScale;
        }
    }
}
