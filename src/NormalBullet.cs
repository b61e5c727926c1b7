/*
 * Moves a bullet sprite along its own axes and damages whichever side it is aimed at. Start colors
 * it by targetType, schedules its removal after 5 seconds and launches the coroutine whose name is
 * held in MoveMode. That coroutine then drives all movement, while OnTriggerEnter2D applies damage
 * and removes the bullet on the first valid hit.
 */
using UnityEngine;

public class NormalBullet : MonoBehaviour
{
    /// <summary>
    /// The per-frame step is multiplied by deltaTime and 300, so the default (0, 0.03) travels 9
    /// units per second along local y.
    /// </summary>
    public Vector2 speed = new Vector2(0, 0.03f);
    public float rotateSpeed;
    public float waitTime = 0.5f;
    public float damage = 1;
    /// <summary>
    /// Passed to StartCoroutine by name, so it must match a coroutine here: Move or KuneKuneMove.
    /// </summary>
    public string MoveMode = "Move";

    public string targetType;
    [SerializeField]
    private Color32 enemyColor;
    [SerializeField]
    private Color32 playerColor;

    float startMyRotate;
    void Start()
    {
        startMyRotate = this.transform.eulerAngles.z;
        Destroy(gameObject, 5f);
        Destroy(GameObject.Find("normalBullet"));
        Destroy(GameObject.Find("normalBullet(clone)"));

        // targetType names who gets hurt, so a bullet aimed at the Player wears the enemy color,
        // and the reverse.
        if(targetType == "Player")
        {
            gameObject.GetComponent<SpriteRenderer>().color = enemyColor;
        }
        if(targetType == "Enemy")
        {
            gameObject.GetComponent<SpriteRenderer>().color = playerColor;
        }

        StartCoroutine(MoveMode);
    }

    void Update()
    {

    }

    System.Collections.IEnumerator Move()
    {
        yield return new WaitForSeconds(waitTime);
        while (true)
        {
            transform.Translate(speed * Time.deltaTime * 300);
            transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);

            yield return new WaitForEndOfFrame();
        }
    }

    System.Collections.IEnumerator KuneKuneMove()
    {
        yield return new WaitForSeconds(waitTime);

        // Turns one way for just over half a second, then the other way for the same span, so
        // rotateSpeed sets how sharply the path weaves.
        while (true)
        {
            float time = 0;
            while (time <= 0.5f)
            {
                transform.Translate(speed * Time.deltaTime * 300);
                transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }

            time = 0;
            while (time <= 0.5f)
            {
                transform.Translate(speed * Time.deltaTime * 300);
                transform.Rotate(0, 0, -rotateSpeed * Time.deltaTime);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }

            yield return null;
        }
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (targetType == "Enemy"
            && collider2D.gameObject.GetComponent<ObjectBase>())
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(damage);
            Destroy(this.gameObject);
        }
        if (targetType == "Player"
            && collider2D.gameObject.GetComponent<Player>())
        {
            collider2D.gameObject.GetComponent<Player>().Hurt(damage);
            Destroy(this.gameObject);
        }
    }
}
