/*
 * Runs a three-step sword combo: Start plays the first swing at once, and each later Attack call
 * picks the next swing from combo. Each swing turns on a hit collider, sets attacking, plays a
 * sound and rotates swordSprite from this object's starting angles for about 0.1 seconds, then
 * turns the collider off and clears attacking. While a collider is on, touched enemies get
 * Hurt(0.5f). The first two swings then wait and destroy the parent unless the next Attack stops
 * them first.
 */
using System.Collections;
using UnityEngine;

public class SwordAttack : MonoBehaviour
{
    public TrailRenderer swordTrail;

    public int combo;

    public string targetType;

    public bool attacking;

    public AudioSource firstSlash;

    public AudioSource rotalySlash;

    public GameObject swordSprite;

    private void Start()
    {
        StartCoroutine("FirstSword");
    }

    public void Attack()
    {
        // The trail is cleared even when the call is rejected below.
        swordTrail.Clear();
        // Calls during a swing's animation are ignored; attacking is cleared before the swing's
        // closing delay, so that delay is the window for the next step.
        if (attacking)
        {
            return;
        }
        switch (combo)
        {
            case 0:
                StartCoroutine("FirstSword");
                break;
            case 1:
                // Stopping coroutines cancels the previous swing's pending delay and parent
                // destruction, keeping the object alive for this swing.
                StopAllCoroutines();
                StartCoroutine("SecondSword");
                break;
            case 2:
                StopAllCoroutines();
                StartCoroutine("ThirdSword");
                break;
        }
    }

    private IEnumerator FirstSword()
    {
        float time = 0f;
        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        // Start already runs this swing, so combo is 1 right after spawn and the first Attack call
        // goes to SecondSword.
        combo++;
        swordTrail.Clear();
        Vector3 startMyRotate = transform.eulerAngles;
        attacking = true;
        swordTrail.enabled = true;
        firstSlash.Play();
        // The loop runs while elapsed time is at most 0.1 seconds, so the last frame can overshoot
        // it slightly.
        while (time <= 0.1f)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0f, 0f, Easing.QuadIn(time, 0.1f, 50f, -50f));
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        attacking = false;
        yield return new WaitForSeconds(0.5f);
        swordTrail.enabled = false;
        Object.Destroy(transform.parent.gameObject);
    }

    private IEnumerator SecondSword()
    {
        float time = 0f;
        gameObject.GetComponent<PolygonCollider2D>().enabled = true;
        combo++;
        Vector3 startMyRotate = transform.eulerAngles;
        attacking = true;
        swordTrail.enabled = true;
        firstSlash.Play();
        while (time <= 0.1f)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0f, 0f, Easing.QuadIn(time, 0.1f, 0f, 100f));
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<PolygonCollider2D>().enabled = false;
        attacking = false;
        yield return new WaitForSeconds(0.5f);
        swordTrail.enabled = false;
        Object.Destroy(transform.parent.gameObject);
    }

    private IEnumerator ThirdSword()
    {
        float time = 0f;
        gameObject.GetComponent<CircleCollider2D>().enabled = true;
        // Resetting to 0 ends the chain, so a later Attack starts FirstSword again.
        combo = 0;
        Vector3 startMyRotate = transform.eulerAngles;
        attacking = true;
        swordTrail.enabled = true;
        rotalySlash.Play();
        while (time <= 0.1f)
        {
            swordSprite.transform.eulerAngles = startMyRotate + new Vector3(0f, 0f, Easing.QuadIn(time, 0.1f, 0f, 360f));
            time += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        gameObject.GetComponent<CircleCollider2D>().enabled = false;
        attacking = false;
        // Scheduled through Destroy's delay rather than after a yield, so StopAllCoroutines cannot
        // cancel it.
        Object.Destroy(transform.parent.gameObject, 1f);
        yield return new WaitForSeconds(1f);
        swordTrail.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        // Only colliders carrying ObjectBase whose parent is tagged Enemy take damage.
        if (collider2D.gameObject.GetComponent<ObjectBase>() != null && collider2D.transform.parent.gameObject.CompareTag("Enemy"))
        {
            collider2D.gameObject.GetComponent<ObjectBase>().Hurt(0.5f);
        }
    }
}
