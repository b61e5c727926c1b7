/*
 * Builds a damage bar from two child segments, LineL and LineR, with a gap between them, then
 * moves it on one of three scripted paths. A caller starts one of the Mode coroutines, which sizes
 * and places both segments and their colliders from the gap parameters before animating the
 * parent. Start tints every child by targetType. Any overlap with the targeted side deals 1 damage
 * per entry without removing the bar.
 */
using System.Collections;
using UnityEngine;

public class NormalDamageLine : MonoBehaviour
{
    public string targetType;
    [SerializeField]
    private Color32 enemyColor;
    [SerializeField]
    private Color32 playerColor;
    [SerializeField]
    private BoxCollider2D lineLCollider;
    [SerializeField]
    private BoxCollider2D lineRCollider;
    GameObject lineL;
    GameObject lineR;

    void Start()
    {
        Destroy(GameObject.Find("normalBullet"));
        Destroy(GameObject.Find("normalBullet(clone)"));

        if (targetType == "Player")
        {
            // Each child needs a SpriteRenderer, since the color is set on all of them without a
            // check.
            for (int i = 0; i <= transform.childCount - 1; i++)
            {
                transform.GetChild(i).GetComponent<SpriteRenderer>().color = enemyColor;
            }
        }
        if (targetType == "Enemy")
        {
            for (int i = 0; i <= transform.childCount - 1; i++)
            {
                transform.GetChild(i).GetComponent<SpriteRenderer>().color = playerColor;
            }
        }

        lineL = transform.Find("LineL").gameObject;
        lineR = transform.Find("LineR").gameObject;
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (targetType == "Enemy"
            && collider2D.gameObject.GetComponent<ObjectBase>())
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(1f);
        }
        if (targetType == "Player"
            && collider2D.gameObject.GetComponent<Player>())
        {
            collider2D.gameObject.GetComponent<Player>().Hurt(1f);
        }
    }

    public IEnumerator Mode01(float speed, float blankSize, float blankPos, float overallLength)
    {
        float time = 0;

        // Looked up again here so the coroutine works even when it is started right after
        // Instantiate, before Start has run.
        lineL = transform.Find("LineL").gameObject;
        lineR = transform.Find("LineR").gameObject;

        // Both segments together cover overallLength minus blankSize, and blankPos shifts the
        // gap's center. Example: length 10, blank 2 and pos 1 give LineL 5 wide at -2.5 (spanning
        // -5 to 0) and LineR 3 wide at 3.5 (spanning 2 to 5), leaving the gap from 0 to 2.
        lineL.transform.localScale = new Vector2(overallLength / 2 + ((blankPos - (blankSize / 2))), 0.5f);
        lineR.transform.localScale = new Vector2((overallLength - blankSize) / 2 - blankPos, 0.5f);

        lineL.transform.localPosition = new Vector2(((overallLength -  lineL.transform.localScale.x) / -2), 0);
        lineR.transform.localPosition = new Vector2((overallLength - lineR.transform.localScale.x) / 2, 0);

        // The colliders copy each segment's scale and local position so the hit areas line up with
        // the drawn segments.
        lineLCollider.size = lineL.transform.localScale;
        lineRCollider.size = lineR.transform.localScale;

        lineLCollider.offset = lineL.transform.localPosition;
        lineRCollider.offset = lineR.transform.localPosition;

        // Rises along local y at speed times 300 units per second for about 5 seconds, then
        // removes the bar.
        while (time <= 5f)
        {
            time += Time.deltaTime;
            transform.Translate(0f, speed * Time.deltaTime * 300, 0f);

            yield return new WaitForEndOfFrame();
        }

        Destroy(this.gameObject);
    }
    public IEnumerator Mode02(float speed, float blankSize, float blankPos, float overallLength)
    {
        float time = 0;

        lineL = transform.Find("LineL").gameObject;
        lineR = transform.Find("LineR").gameObject;

        lineL.transform.localScale = new Vector2(overallLength / 2 + ((blankPos - (blankSize / 2))), 0.5f);
        lineR.transform.localScale = new Vector2((overallLength - blankSize) / 2 - blankPos, 0.5f);

        lineL.transform.localPosition = new Vector2(((overallLength - lineL.transform.localScale.x) / -2), 0);
        lineR.transform.localPosition = new Vector2((overallLength - lineR.transform.localScale.x) / 2, 0);

        lineLCollider.size = lineL.transform.localScale;
        lineRCollider.size = lineR.transform.localScale;

        lineLCollider.offset = lineL.transform.localPosition;
        lineRCollider.offset = lineR.transform.localPosition;

        while (time <= 3f)
        {
            time += Time.deltaTime;
            // World position is set outright with x fixed at 0, so any earlier placement is
            // overwritten.
            transform.position = new Vector2(0, Easing.QuadInOut(time, 3f, 10f, -10f));

            yield return new WaitForEndOfFrame();
        }
        // Entered with time just past 3, so this phase passes time minus 3 to restart its easing
        // from zero for another 3 seconds.
        while (3f <= time && time <= 6f)
        {
            time += Time.deltaTime;
            transform.position = new Vector2(0, Easing.QuadIn(time - 3, 3f, -10f, 10f));

            yield return new WaitForEndOfFrame();
        }

        Destroy(this.gameObject);
    }

    public IEnumerator Mode03(float blankSize, float blankPos, float overallLength)
    {
        lineL = transform.Find("LineL").gameObject;
        lineR = transform.Find("LineR").gameObject;

        lineL.transform.localScale = new Vector2(overallLength / 2 + ((blankPos - (blankSize / 2))), 0.5f);
        lineR.transform.localScale = new Vector2((overallLength - blankSize) / 2 - blankPos, 0.5f);

        lineL.transform.localPosition = new Vector2(((overallLength - lineL.transform.localScale.x) / -2), 0);
        lineR.transform.localPosition = new Vector2((overallLength - lineR.transform.localScale.x) / 2, 0);

        lineLCollider.size = lineL.transform.localScale;
        lineRCollider.size = lineR.transform.localScale;

        lineLCollider.offset = lineL.transform.localPosition;
        lineRCollider.offset = lineR.transform.localPosition;

        for (float time = 0; time <= 1.5f; time += Time.deltaTime)
        {
            transform.position = new Vector2(0, Easing.CubicInOut(time, 2f, 15f, 0f));
            yield return new WaitForEndOfFrame();
        }
        for (float time = 0; time <= 3f; time += Time.deltaTime)
        {
            // Spins at 150 degrees per second from zero, reaching about 450 degrees after 3
            // seconds.
            transform.eulerAngles = new Vector3(0, 0, time * 150f);
            yield return new WaitForEndOfFrame();
        }
        for (float time = 0; time <= 1.5f; time += Time.deltaTime)
        {
            transform.position = new Vector2(Easing.CubicInOut(time, 2f, 0f, -7f), 0);
            yield return new WaitForEndOfFrame();
        }
        // Unlike Mode01 and Mode02, this path ends without destroying the bar, which stays where
        // the last step left it.
        for (float time = 0; time <= 4f; time += Time.deltaTime)
        {
            transform.position = new Vector2(Easing.CubicIn(time, 2f, -7f, 20), 0);
            yield return new WaitForEndOfFrame();
        }
    }
}
