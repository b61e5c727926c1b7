/*
 * Plays a three-step sword combo on an object whose parent is removed when the combo lapses. Start
 * fires the first slash at once. Each later call to Attack, if no swing is in progress, stops the
 * previous step and starts the next one according to combo, which each step advances. Each step
 * enables its collider only during a 0.1-second swing, then leaves a short window before its own
 * scheduled removal of the parent.
 */
using System.Collections;
using UnityEngine;

public class SwordAttackCon : MonoBehaviour
{
    public TrailRenderer swordTrail;

    public int combo;
    public string targetType;

    public bool attacking;

    public AudioSource firstSlash;
    public AudioSource rotalySlash;

    public GameObject swordSprite;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine("FirstSword");
    }

    public void Attack()
    {
        swordTrail.Clear();
        // Calls made during a swing are dropped, and once combo reaches 3 no case matches, so
        // further calls do nothing.
        if (!attacking)
        {
            switch (combo)
            {
                case 0:
                    StartCoroutine("FirstSword");
                    break;
                case 1:
                    // Stopped by the name it was started with, so its Destroy of the parent does
                    // not cut the combo short.
                    StopCoroutine("FirstSword");

                    StartCoroutine("SecondSword");
                    break;
                case 2:
                    StopCoroutine("SecondSword");

                    StartCoroutine("ThirdSword");
                    break;
            }
        }
    }

    IEnumerator FirstSword()
    {
        // The swing offset is added to this object's rotation as captured now, but it is applied
        // to swordSprite.
        Vector3 startMyRotate = transform.eulerAngles;

        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        combo++;

        swordTrail.Clear();

        attacking = true;
        swordTrail.enabled = true;
        firstSlash.Play();

        for (float time = 0; time <= 0.1f; time += Time.deltaTime)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0, 0, Easing.QuadIn(time, 0.1f, 50, -50));
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        // Clearing attacking here opens the 0.5-second window in which Attack can chain the next
        // step before the parent is destroyed.
        attacking = false;
        yield return new WaitForSeconds(0.5f);
        swordTrail.enabled = false;

        Destroy(this.transform.parent.gameObject);
    }
    IEnumerator SecondSword()
    {
        Vector3 startMyRotate = transform.eulerAngles;

        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        combo++;

        attacking = true;
        swordTrail.enabled = true;
        firstSlash.Play();

        for (float time = 0; time <= 0.1f; time += Time.deltaTime)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0, 0, Easing.QuadIn(time, 0.1f, 0, 100));
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        attacking = false;
        yield return new WaitForSeconds(0.5f);
        swordTrail.enabled = false;

        Destroy(this.transform.parent.gameObject);
    }
    IEnumerator ThirdSword()
    {
        Vector3 startMyRotate = transform.eulerAngles;

        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        // Set outright rather than incremented, so the combo ends at 3 whatever its value was.
        combo = 3;

        attacking = true;
        swordTrail.enabled = true;
        rotalySlash.Play();

        for (float time = 0; time <= 0.1f; time += Time.deltaTime)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0, 0, Easing.QuadIn(time, 0.1f, 0, 360));
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        attacking = false;
        // Scheduled 1 second ahead, matching the wait below before combo returns to 0.
        Destroy(this.transform.parent.gameObject, 1f);

        yield return new WaitForSeconds(1f);
        combo = 0;
        swordTrail.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D collider2D)
    {
        // Hurts only objects that have an ObjectBase and whose parent is tagged Enemy, dealing 0.5
        // per entry and ignoring targetType.
        if (collider2D.gameObject.GetComponent<ObjectBase>() && collider2D.transform.parent.gameObject.CompareTag("Enemy"))
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(0.5f);
        }
    }
}
