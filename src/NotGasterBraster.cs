/*
 * Runs a timed beam attack on a LineRenderer with a tall BoxCollider2D whose width tracks the
 * beam. Start grabs the collider and launches the coroutine. The coroutine shrinks a thin warning
 * line to nothing, tints the beam by targetType, waits, turns the collider on, flashes the beam
 * wide and then narrows it before destroying the object. While the collider overlaps the targeted
 * side, OnTriggerStay2D deals damage on every physics step.
 */
using System.Collections;
using UnityEngine;

public class NotGasterBraster : MonoBehaviour
{
    private BoxCollider2D boxCollider2D;
    private LineRenderer beam;
    public float thick = 1.5f;
    public float shirinkSpeed = 0.005f;

    public string targetType;
    public float damage;
    public float bold;

    [SerializeField]
    private Color32 enemyColor;
    [SerializeField]
    private Color32 playerColor;

    void Start()
    {
        boxCollider2D = gameObject.GetComponent<BoxCollider2D>();
        StartCoroutine("NotGasterBrasterCon");
    }

    void Update()
    {
        // Collider width follows the drawn beam each frame; beam is set only inside the
        // coroutine, and stays null until it has first run.
        boxCollider2D.size = new Vector2(beam.startWidth, 100f);
    }

    IEnumerator NotGasterBrasterCon()
    {
        beam = gameObject.GetComponent<LineRenderer>();

        beam.startWidth = 0.6f;
        beam.endWidth = 0.6f;

        for (float time = 0; time <= 0.25f; time += Time.deltaTime)
        {
            // Width falls from 0.6 by 2.4 per second, reaching 0 at 0.25 seconds.
            beam.startWidth = (-time) * 2.4f + 0.6f;
            beam.endWidth = (-time) * 2.4f + 0.6f;
            yield return new WaitForEndOfFrame();
        }

        beam.startWidth = 0;
        beam.endWidth = 0;
        if (targetType == "Player")
        {
            gameObject.GetComponent<LineRenderer>().startColor = enemyColor;
            gameObject.GetComponent<LineRenderer>().endColor = enemyColor;
        }
        if (targetType == "Enemy")
        {
            gameObject.GetComponent<LineRenderer>().startColor = playerColor;
            gameObject.GetComponent<LineRenderer>().endColor = playerColor;
        }

        yield return new WaitForSeconds(0.75f);
        boxCollider2D.enabled = true;

        for (float time = 0; time <= 0.05f; time += Time.deltaTime)
        {
            // Grows at 20 per second, so it is about 1 unit wide after 0.05 seconds.
            beam.startWidth = time * 20;
            beam.endWidth = time * 20;
            yield return null;
        }

        for (float time = 0; time <= 1f; time += Time.deltaTime)
        {
            // Narrows by 1 per second starting from bold, so the beam and its collider shrink over
            // the last second.
            beam.startWidth = -time + bold;
            beam.endWidth = -time + bold;
            yield return null;
        }

        Destroy(this.beam.gameObject); 

        yield return new WaitForSeconds(1f);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if(targetType == "Enemy" && other.gameObject.GetComponent<ObjectBase>())
        {
            other.gameObject.GetComponent<ObjectBase>().Hurt(damage);
        }
        if(targetType == "Player" && other.gameObject.GetComponent<Player>())
        {
            other.gameObject.GetComponent<Player>().Hurt(damage);
        }
    }
}
