/*
 * Tracks health for a destructible object and shows damage as crack sprites. Hurt applies a hit,
 * swaps the crack sprite, plays a sound and starts a 0.25 s cooldown that drops further hits.
 * Update advances that cooldown and handles death: it adds rewardScore to GameBase on
 * "GameController", spawns a death particle that is destroyed after 3 s, and destroys this
 * object's parent. maxHealth is captured in Start, so crack stages are measured against the
 * starting health.
 */
using UnityEngine;

public class ObjectBase : MonoBehaviour
{
    [SerializeField] public float damage = 1;
    [SerializeField] public float health = 1;
    [SerializeField] public float rewardScore = 100;
    [SerializeField] public GameObject deathParticle;
    [SerializeField] public GameObject crackObject;
    [SerializeField] public Sprite crack0;
    [SerializeField] public Sprite crack1;
    [SerializeField] public Sprite crack2;
    [SerializeField] public Sprite crack3;
    [SerializeField] public AudioSource damageAudio;

    /// <summary>
    /// Holds the index 0–3 of the last crack sprite shown. It is not reset when the sprite is
    /// cleared.
    /// </summary>
    public int nowCrackNumber;
    private bool damageCoolTime = false;
    private float timeSinceHurt;
    private float maxHealth;

    void Start()
    {
        maxHealth = health;
    }

    // Update is called once per frame
    void Update()
    {
        // Death requires a parent transform. Until the deferred Destroy completes, a later frame
        // could add the score again.
        if (health <= 0)
        {
            GameObject.Find("GameController").GetComponent<GameBase>().score += rewardScore;
            Destroy(Instantiate(deathParticle, transform.position, transform.rotation), 3);
            Destroy(transform.parent.gameObject);
        }

        if (damageCoolTime)
        {
            timeSinceHurt += Time.deltaTime;
        }

        // The flag is cleared on the first frame at or past 0.25 s, so the cooldown ends at a
        // frame boundary, not exactly at 0.25 s.
        if(timeSinceHurt >= 0.25f)
        {
            timeSinceHurt = 0;
            damageCoolTime = false;
        }
    }

    public void Hurt(float DMG)
    {
        // Zero or negative damage is ignored. A hit during the cooldown is dropped, not queued.
        if (DMG > 0 && !damageCoolTime)
        {
            health -= DMG;
            ChangeCrack();
            damageAudio.Play();
            damageCoolTime = true;
        }
    }

    private void ChangeCrack()
    {
        if (maxHealth != 0)
        {
            // The remaining fraction is scaled to quarters and rounded, then subtracted from 4.
            // Example: maxHealth 10, health 6 gives round(2.4) = 2, so stage 2 shows crack1.
            // Health 0 gives stage 4 (crack3). Negative health, or health above maxHealth, gives a
            // value outside 0..4, so no case matches and the sprite stays as it is.
            switch (4 - Mathf.Round(health / maxHealth * 4))
            {
                case 0:
                    crackObject.GetComponent<SpriteRenderer>().sprite = null;
                    break;

                case 1:
                    crackObject.GetComponent<SpriteRenderer>().sprite = crack0;
                    nowCrackNumber = 0;
                    break;

                case 2:
                    crackObject.GetComponent<SpriteRenderer>().sprite = crack1;
                    nowCrackNumber = 1;
                    break;

                case 3:
                    crackObject.GetComponent<SpriteRenderer>().sprite = crack2;
                    nowCrackNumber = 2;
                    break;

                case 4:
                    crackObject.GetComponent<SpriteRenderer>().sprite = crack3;
                    nowCrackNumber = 3;
                    break;
            }
        }
    }
}
