/*
 * Drives one enemy through two behaviours chosen by strings: moveType picks the movement run each
 * frame, and attackMode names the attack coroutine to start. nowState switches between "moving"
 * and "attacking"; movement and new attacks happen only while it is moving. Each attack coroutine
 * sets it to attacking first and, unless it destroys the enemy, back to moving at its end. After
 * moving, Update clamps the enemy inside the walls read from WallSizeController, and a wall
 * contact while moving starts the attack. All aiming uses the same signed angle between the
 * enemy's facing and the player, and every bullet or laser spawned gets targetType "Player".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class TestEnemy : MonoBehaviour
{
    /// <summary>
    /// Set by the spawner; movement and aiming read it every frame.
    /// </summary>
    public GameObject targetPlayer;
    private WallSizeController wallSizeController;
    /// <summary>
    /// Degrees per second of turning toward the player.
    /// </summary>
    public float rotateSpeed = 200f;
    public float movespeed = 0.01f;
    /// <summary>
    /// Distance that triggers an attack; KeepDistanceMove also uses it as the inner edge of its
    /// ring.
    /// </summary>
    public float atackStartRadius = 3f;
    /// <summary>
    /// Either "moving" or "attacking"; movement and attack starts run only while it is "moving".
    /// </summary>
    public string nowState;

    /// <summary>
    /// StartCoroutine looks this name up among the methods of this class, so it must match an
    /// attack coroutine name exactly.
    /// </summary>
    public string attackMode = "BodyAttack";
    /// <summary>
    /// Selects the movement Update runs each frame; any other value leaves the enemy unmoved.
    /// </summary>
    public string moveType = "ZakoTekiMove";
    public GameObject notGasterBraster;
    public TrailRenderer trailRenderer;
    public GameObject normalBulletPrefab;
    public AudioSource attackAudio;

    Vector2 wallSize;
    Vector2 wallPos;
    /// <summary>
    /// Set on every wall clamp and never cleared in this class; SpecialDashEnemy reads it.
    /// </summary>
    bool onWall;
    // Start is called before the first frame update
    void Start()
    {
        nowState = "moving";
        // Walls must exist in the scene; its size, position and bold are read again every frame.
        wallSizeController = GameObject.Find("Walls").GetComponent<WallSizeController>();
    }

    // Update is called once per frame
    void Update()
    {

        // Movement runs before the wall checks, so a step that crosses a wall is pulled back in
        // the same frame.
        switch (moveType)
        {
            case "ZakoTekiMove":
                ZakoTekiMove();
                break;
            case "KeepDistanceMove":
                KeepDistanceMove();
                break;
        }

        wallSize = wallSizeController.wallSize;
        wallPos = wallSizeController.wallPostion;

        //右壁に当たってたら…
        if (this.transform.position.x >= ((wallSize.x / 2) + wallPos.x) - wallSizeController.bold / 2 - this.transform.localScale.x / 2)
        {

            // Worked right limit: wallSize.x 40 at x 0, with bold 1 and scale 1, gives 20 - 0.5 -
            // 0.5 = 19, and any position past that is moved back onto it.
            this.transform.position += new Vector3(((wallSize.x / 2) + wallPos.x) - wallSizeController.bold / 2 - this.transform.localScale.x / 2 - this.transform.position.x, 0, 0);
            onWall = true;
            // StartCoroutine runs the attack up to its first yield at once, which sets nowState to
            // "attacking", so later wall checks in the same frame start no second attack.
            if(nowState == "moving")
            {
                StartCoroutine(attackMode);
            }
        }

        //左壁に当たってたら…
        if (this.transform.position.x <= (-(wallSize.x / 2) + wallPos.x) + wallSizeController.bold / 2 + this.transform.localScale.x / 2)
        {

            this.transform.position += new Vector3((-(wallSize.x / 2) + wallPos.x) + wallSizeController.bold / 2 + this.transform.localScale.x / 2 - this.transform.position.x, 0, 0);
            onWall = true;
            if (nowState == "moving")
            {
                StartCoroutine(attackMode);
            }
        }

        //上壁に当たってたら…
        if (this.transform.position.y >= ((wallSize.y / 2) + wallPos.y) - wallSizeController.bold / 2 - this.transform.localScale.x / 2)
        {

            // localScale.x also serves as the size on the y axis.
            this.transform.position += new Vector3(0, ((wallSize.y / 2) + wallPos.y) - wallSizeController.bold / 2 - this.transform.localScale.x / 2 - this.transform.position.y, 0);
            onWall = true;
            if (nowState == "moving")
            {
                StartCoroutine(attackMode);
            }
        }

        //下壁に当たってたら…
        if (this.transform.position.y <= (-(wallSize.y / 2) + wallPos.y) + wallSizeController.bold / 2 + this.transform.localScale.x / 2)
        {

            this.transform.position += new Vector3(0, (-(wallSize.y / 2) + wallPos.y) + wallSizeController.bold / 2 + this.transform.localScale.x / 2 - this.transform.position.y, 0);
            onWall = true;
            if (nowState == "moving")
            {
                StartCoroutine(attackMode);
            }
        }
    }

    /// <summary>
    /// Shows the attack radius in the editor.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, atackStartRadius);
    }

    /// <summary>
    /// プレイヤーの方を向く
    /// </summary>
    /// <returns></returns>
    public IEnumerator RotateToPlayer()
    {
        // The vector at eulerAngles.z - 90 is the enemy's back (-up), and it is compared with the
        // direction from the player to the enemy, so the angle equals the one between the enemy's
        // up and the way to the player.
        float minAngleToTarget =
            Vector2.SignedAngle(
                new Vector2((float)Math.Cos((transform.eulerAngles.z - 90) * Mathf.Deg2Rad), (float)Math.Sin((transform.eulerAngles.z - 90) * Mathf.Deg2Rad))
                , (transform.position - targetPlayer.transform.position).normalized
                );

        // The turn repeats once per frame until the angle is within 5°. Clamping to ±1 keeps only
        // the direction for angles past 1°, so the turn runs at rotateSpeed degrees per second: at
        // 200 and 60 fps, about 3.3° per frame.
        while (Mathf.Abs(minAngleToTarget) >= 5)
        {
            minAngleToTarget =
            Vector2.SignedAngle(
                new Vector2((float)Math.Cos((transform.eulerAngles.z - 90) * Mathf.Deg2Rad), (float)Math.Sin((transform.eulerAngles.z - 90) * Mathf.Deg2Rad))
                , (transform.position - targetPlayer.transform.position).normalized
                );


            transform.Rotate(0, 0, Mathf.Clamp(minAngleToTarget, -1, 1) * rotateSpeed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// 雑魚テキな動きをする
    /// </summary>
    public void ZakoTekiMove()
    {

        // Planar distance to the player. At or inside atackStartRadius the attack starts;
        // otherwise the enemy turns as in RotateToPlayer and steps forward along its local up
        // axis.
        if (Mathf.Sqrt((targetPlayer.transform.position.x - gameObject.transform.position.x) * (targetPlayer.transform.position.x - gameObject.transform.position.x) + (targetPlayer.transform.position.y - gameObject.transform.position.y) * (targetPlayer.transform.position.y - gameObject.transform.position.y)) <= atackStartRadius && nowState == "moving")
        {
            StartCoroutine(attackMode);
        }
        else
        {
            // While attacking, the attack coroutine controls the enemy and this method does
            // nothing.
            if (nowState == "moving")
            {
                //プレイヤーの方向を察知
                float minAngleToTarget =
                Vector2.SignedAngle(
                    new Vector2((float)Math.Cos((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad), (float)Math.Sin((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad))
                    , (transform.position - targetPlayer.transform.position).normalized
                    );


                //回転処理
                transform.Rotate(0, 0, Mathf.Clamp(minAngleToTarget, -1, 1) * rotateSpeed * Time.deltaTime);
                //移動処理
                transform.Translate(0, movespeed * Time.deltaTime, 0);
            }
        }
        //近づいてったら攻撃
    }

    /// <summary>
    /// 一定距離を保ちながら行動するテキ
    /// </summary>
    public void KeepDistanceMove()
    {
        // Attacks only in the ring from atackStartRadius up to 2 units past it, 3 to 5 with the
        // default.
        if (Mathf.Sqrt((targetPlayer.transform.position.x - gameObject.transform.position.x) * (targetPlayer.transform.position.x - gameObject.transform.position.x) + (targetPlayer.transform.position.y - gameObject.transform.position.y) * (targetPlayer.transform.position.y - gameObject.transform.position.y)) < atackStartRadius + 2 && Mathf.Sqrt((targetPlayer.transform.position.x - gameObject.transform.position.x) * (targetPlayer.transform.position.x - gameObject.transform.position.x) + (targetPlayer.transform.position.y - gameObject.transform.position.y) * (targetPlayer.transform.position.y - gameObject.transform.position.y)) >= atackStartRadius && nowState == "moving")
        {
            StartCoroutine(attackMode);
        }
        else
        {
            if (nowState == "moving")
            {
                nowState = "moving";

                //プレイヤーの方向を察知
                float minAngleToTarget =
                 Vector2.SignedAngle(
                     new Vector2((float)Math.Cos((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad), (float)Math.Sin((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad))
                     , (transform.position - targetPlayer.transform.position).normalized
                     );


                //回転処理
                transform.Rotate(0, 0, Mathf.Clamp(minAngleToTarget, -1, 1) * rotateSpeed * Time.deltaTime);
                //それぞれ追いかけるか退くか
                if (Vector2.Distance(transform.position, targetPlayer.transform.position) >= atackStartRadius)
                {
                    // Beyond the ring it moves forward; inside atackStartRadius it backs off along
                    // the same axis while still turning to face the player.
                    transform.Translate(0, movespeed * Time.deltaTime, 0);
                }
                else
                {
                    transform.Translate(0, -movespeed * Time.deltaTime, 0);

                    Debug.Log("BackBack");
                }




            }
        }
    }

    /// <summary>
    /// レーザー攻撃
    /// </summary>
    /// <returns></returns>
    IEnumerator NotGasterBraster()
    {
        nowState = "attacking";
        // Yielding the started coroutine waits until RotateToPlayer finishes.
        yield return StartCoroutine("RotateToPlayer");

        yield return new WaitForSeconds(0.25f);
        // The laser is spawned along the enemy's facing, followed by a 3 s rest before moving
        // again.
        NotGasterBraster gaster = Instantiate(notGasterBraster, transform.position, transform.rotation).GetComponent<NotGasterBraster>();
        gaster.targetType = "Player";
        gaster.bold = 2;
        yield return new WaitForSeconds(3f);
        nowState = "moving";
    }

    /// <summary>
    /// 体当たり攻撃
    /// </summary>
    /// <returns></returns>
    IEnumerator BodyAttack()
    {


        nowState = "attacking";
        yield return StartCoroutine("RotateToPlayer");
        yield return new WaitForSeconds(0.5f);
        attackAudio.Play();
        // Lunges for 21 frames (i from 0 to 20) at ten times movespeed along its facing.
        for (int i = 0; i <= 20; i++)
        {
            this.transform.Translate(0, movespeed * 10 * Time.deltaTime, 0);
            yield return new WaitForEndOfFrame();
        }
        yield return new WaitForSeconds(0.5f);
        nowState = "moving";
    }

    /// <summary>
    /// 単発に撃つ
    /// </summary>
    /// <returns></returns>
    IEnumerator SteaightBulletAttack()
    {
        nowState = "attacking";
        yield return StartCoroutine("RotateToPlayer");
        yield return new WaitForSeconds(0.25f);
        // Five shots 0.1 s apart along the facing, followed by a 1 s rest.
        for (int i = 1; i <= 5; i++)
        {
            GameObject newNormalBullet = Instantiate(normalBulletPrefab, transform.position, transform.rotation);
            newNormalBullet.GetComponent<NormalBullet>().targetType = "Player";
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(1f);
        nowState = "moving";
    }

    /// <summary>
    /// 自機狙い散弾(3発)
    /// </summary>
    /// <returns></returns>
    IEnumerator StorongSteaightBulletAttack()
    {
        nowState = "attacking";
        yield return StartCoroutine("RotateToPlayer");
        yield return new WaitForSeconds(0.25f);

        // This object is created on every attack and not used afterwards; it is destroyed when the
        // attack ends.
        GameObject fixedPlayerPos = new GameObject("fixedPlayerPos");
        fixedPlayerPos.transform.position = targetPlayer.transform.position;

        for (int i = 1; i <= 3; i++)
        {
            NormalBullet newBullet1 = Instantiate(normalBulletPrefab, transform.position, Quaternion.Euler(0, 0, transform.eulerAngles.z + 45)).GetComponent<NormalBullet>();
            newBullet1.targetType = "Player";
            // The side shots start 45° off each way. Their turn rates have opposite signs and a
            // size of 810 divided by the distance to the player: 90 at 9 units, 45 at 18.
            newBullet1.rotateSpeed = -(90 / ((Vector2.Distance(transform.position, targetPlayer.transform.position)) / 9));

            NormalBullet newBullet2 = Instantiate(normalBulletPrefab, transform.position, Quaternion.Euler(0, 0, transform.eulerAngles.z - 45)).GetComponent<NormalBullet>();
            newBullet2.targetType = "Player";
            newBullet2.rotateSpeed = (90 / ((Vector2.Distance(transform.position, targetPlayer.transform.position)) / 9));

            // The third shot flies straight along the facing; the three volleys come 0.2 s apart.
            GameObject newNormalBullet = Instantiate(normalBulletPrefab, transform.position, transform.rotation);
            newNormalBullet.GetComponent<NormalBullet>().targetType = "Player";

            yield return new WaitForSeconds(0.2f);
        }
        Destroy(fixedPlayerPos);
        yield return new WaitForSeconds(1f);
        nowState = "moving";

    }

    /// <summary>
    /// 弾幕
    /// </summary>
    /// <returns></returns>
    private IEnumerator Danmaku()
    {
        nowState = "attacking";
        yield return new WaitForSeconds(1f);
        attackAudio.Play();
        // Instantiating a new GameObject makes two objects, the template and its copy: the bullets'
        // Start destroys the template by its name, and the copy, only used as a rotating aim, is
        // destroyed after the shots.
        GameObject normalBulletGene = Instantiate(new GameObject("normalBullet"), this.transform.position, this.transform.rotation);
        for (int i = 1; i <= 10; i++)
        {
            // Ten steps of 45° cover 450°, so the ninth and tenth shots repeat the first two
            // directions; waitTime is set to 0 on each.
            normalBulletGene.transform.Rotate(0, 0, 45);
            NormalBullet newNormalBullet = Instantiate(normalBulletPrefab, normalBulletGene.transform.position, normalBulletGene.transform.rotation).GetComponent<NormalBullet>();
            newNormalBullet.targetType = "Player";
            newNormalBullet.waitTime = 0;
        }
        Destroy(normalBulletGene);
        yield return new WaitForSeconds(0.5f);

        nowState = "moving";
    }

    /// <summary>
    /// 強烈な弾幕
    /// </summary>
    /// <returns></returns>
    private IEnumerator StrongDanmaku()
    {
        nowState = "attacking";
        yield return new WaitForSeconds(1f);
        attackAudio.Play();
        GameObject normalBulletGene = Instantiate(new GameObject("normalBullet"), this.transform.position, this.transform.rotation);
        for (int i = 1; i <= 18; i++)
        {
            // Eighteen 20° steps make one full, even ring; waitTime keeps the prefab's value here.
            normalBulletGene.transform.Rotate(0, 0, 20);
            NormalBullet newNormalBullet = Instantiate(normalBulletPrefab, normalBulletGene.transform.position, normalBulletGene.transform.rotation).GetComponent<NormalBullet>();
            newNormalBullet.targetType = "Player";
        }
        Destroy(normalBulletGene);
        yield return new WaitForSeconds(0.5f);

        nowState = "moving";
    }

    /// <summary>
    /// 曲がる強烈な弾幕
    /// </summary>
    /// <returns></returns>
    IEnumerator CurveStrongDanmaku()
    {
        nowState = "attacking";
        yield return new WaitForSeconds(1f);
        attackAudio.Play();
        GameObject normalBulletGene = Instantiate(new GameObject("normalBullet"), this.transform.position, this.transform.rotation);
        for (int i = 1; i <= 10; i++)
        {
            // Ten 36° steps make a full turn, so the second ring below leaves in the same
            // directions as this one, half a second later and with the opposite turn rate.
            normalBulletGene.transform.Rotate(0, 0, 36);
            NormalBullet newNormalBullet = Instantiate(normalBulletPrefab, normalBulletGene.transform.position, normalBulletGene.transform.rotation).GetComponent<NormalBullet>();
            newNormalBullet.rotateSpeed = 30;
            newNormalBullet.targetType = "Player";
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 1; i <= 10; i++)
        {
            normalBulletGene.transform.Rotate(0, 0, 36);
            NormalBullet newNormalBullet = Instantiate(normalBulletPrefab, normalBulletGene.transform.position, normalBulletGene.transform.rotation).GetComponent<NormalBullet>();
            newNormalBullet.rotateSpeed = -30;
            newNormalBullet.targetType = "Player";
        }
        // The aim object lives through the half-second gap and is destroyed after the second ring.
        Destroy(normalBulletGene);

        yield return new WaitForSeconds(2f);

        nowState = "moving";
    }




    /// <summary>
    /// プレイヤーへ突進し、壁に当たったら周囲に弾を撃って消える
    /// </summary>
    /// <returns></returns>
    IEnumerator SpecialDashEnemy()
    {
        nowState = "attacking";
        yield return StartCoroutine("RotateToPlayer");
        yield return new WaitForSeconds(0.5f);
        attackAudio.Play();

        Vector3 startMyPos = transform.position;
        // Dashes from its start point along its facing at 30 units per second for up to 1 s (15
        // units after 0.5 s), turning toward the player at 20° per second. The loop ends early
        // once Update sets onWall on reaching a wall.
        for (float i = 0; i <= 1 && !onWall; i += Time.deltaTime)
        {
            transform.position = startMyPos + transform.up * 30 * i;

            //プレイヤーの方向を察知
            float minAngleToTarget =
            Vector2.SignedAngle(
                new Vector2((float)Math.Cos((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad), (float)Math.Sin((transform.localEulerAngles.z - 90) * Mathf.Deg2Rad))
                , (transform.position - targetPlayer.transform.position).normalized
                );


            //回転処理
            transform.Rotate(0, 0, Mathf.Clamp(minAngleToTarget, -1, 1) * 20 * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
        // On a wall it fires ten shots in 36° steps all round and destroys itself, which also ends
        // this coroutine. Because onWall stays true, an enemy that touched a wall earlier skips
        // the dash and bursts at once.
        if (onWall)
        {
            for (int i = 1; i <= 10; i++)
            {
                NormalBullet newNormalBullet = Instantiate(normalBulletPrefab, transform.position, Quaternion.Euler(0, 0, 36 * i)).GetComponent<NormalBullet>();
                newNormalBullet.targetType = "Player";
                newNormalBullet.waitTime = 0;
                newNormalBullet.rotateSpeed = 45;
            }
            Destroy(this.gameObject);
        }
        yield return new WaitForSeconds(0.5f);
        nowState = "moving";
    }



}
