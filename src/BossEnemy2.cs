/*
 * Runs a second scripted boss. Brain sequences attacks built from NormalDamageLine instances, each
 * configured by starting one of its Mode01, Mode02 or Mode03 coroutines, and ends with a ring of
 * NotGasterBraster objects. Each mode coroutine is started on the spawned line itself, so it
 * belongs to that object rather than to the boss. Attacks wrapped in yield return run one after
 * another; the rest overlap Brain's waits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnemy2 : MonoBehaviour
{
    private WallSizeController wallSizeController;
    [SerializeField] public GameObject normalDamageLineObject;
    [SerializeField] public GameObject notGasterBraster;

    // Start is called before the first frame update
    void Start() 
    { 
        wallSizeController = GameObject.Find("Walls").GetComponent<WallSizeController>();
        StartCoroutine("Brain");
    }

    /// <summary>
    /// Timeline: Attack01(10) spawns for about 6 s within the 7 s wait. After that, Attack02(3)
    /// (1.5 s), Attack03(20) (about 15 s), Attack04(30) (about 22.5 s) and Attack05(30) (about 3.1
    /// s) run one after another.
    /// </summary>
    IEnumerator Brain()
    {
        yield return new WaitForSeconds(1);
        StartCoroutine(Attack01(10));
        yield return new WaitForSeconds(7);
        yield return StartCoroutine(Attack02(3));
        yield return new WaitForSeconds(5);
        yield return StartCoroutine(Attack03(20));
        yield return StartCoroutine(Attack04(30));
        yield return StartCoroutine(Attack05(30));
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(Attack02(4));
        yield return new WaitForSeconds(5);
        StartCoroutine(Attack06(4));
        yield return new WaitForSeconds(10);
        StartCoroutine(Attack07());
    }

    IEnumerator Attack01(int repetitions)
    {
        // For repetitions 10, repetitions / 2 is 5 and the bounds are inclusive, so each loop
        // spawns six lines. The third Mode01 argument steps through −4.5, −3, −1.5, 0, 1.5, 3 here
        // and through 4.5 down to −3 in the second loop.
        for(int i = 0; i <= repetitions / 2; i++)
        {
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(0, 15), Quaternion.identity).GetComponent<NormalDamageLine>();
            // StartCoroutine runs Mode01 up to its first yield immediately, so any code before
            // that yield sees the prefab's targetType, not the value set on the next line.
            tmp.StartCoroutine(tmp.Mode01(-0.03f, 2.5f, 1.5f*i - 4.5f, 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.5f);
        }
        
        for(int i = 0; i <= repetitions / 2; i++)
        {
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(0, 15), Quaternion.identity).GetComponent<NormalDamageLine>();
            tmp.StartCoroutine(tmp.Mode01(-0.03f, 2.5f, -1.5f * i + 4.5f, 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Attack02(int repetitions)
    {
        for(int i = 0; i <= repetitions - 1; i++)
        {
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(0, 15), Quaternion.identity).GetComponent<NormalDamageLine>();
            // The third argument 2i − 3 gives −3, −1, 1 for repetitions 3, and adds 3 when
            // repetitions is 4.
            tmp.StartCoroutine(tmp.Mode02(-0.08f, 3f, 2*i - 3, 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Attack03(int repetitions)
    {
        for(int i = 0; i <= repetitions - 1; i++)
        {
            // The spawn position is overwritten at once by the switch below, since Random.Range(0,
            // 2) only returns case 0 or case 1.
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(-10, 0), Quaternion.identity).GetComponent<NormalDamageLine>();

            switch(Random.Range(0, 2))
            {
                case 0:
                    tmp.transform.position = new Vector2(15, 0);
                    tmp.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
                
                case 1:
                    tmp.transform.position = new Vector2(-15, 0);
                    tmp.transform.eulerAngles = new Vector3(0, 0, -90);
                    break;
            }

            // The integer Random.Range(-4, 4) yields −4..3.
            tmp.StartCoroutine(tmp.Mode01(0.05f, 3.5f, Random.Range(-4, 4), 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.75f);
        }
    }

    IEnumerator Attack04(int repetitions)
    {
        for(int i = 0; i <= repetitions - 1; i++)
        {
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(-10, 0), Quaternion.identity).GetComponent<NormalDamageLine>();

            // One of four edges, each 15 units out, with the line rotated to face the centre:
            // right 90°, left −90°, top 180°, bottom 0°.
            switch(Random.Range(0, 4))
            {
                case 0:
                    tmp.transform.position = new Vector2(15, 0);
                    tmp.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
                
                case 1:
                    tmp.transform.position = new Vector2(-15, 0);
                    tmp.transform.eulerAngles = new Vector3(0, 0, -90);
                    break;
                
                case 2:
                    tmp.transform.position = new Vector2(0, 15);
                    tmp.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;

                case 3:
                    tmp.transform.position = new Vector2(0, -15);
                    tmp.transform.eulerAngles = new Vector3(0, 0, 0);
                    break;
            }

            tmp.StartCoroutine(tmp.Mode01(0.04f, 3.5f, Random.Range(-4, 4), 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.75f);
        }
    }

    IEnumerator Attack05(int repetitions)
    {
        // i is a float, so the division below is floating point. The bounds are inclusive: 31
        // lines over about 3.1 s.
        for(float i = 0; i <= repetitions; i ++)
        {
            NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(15, 0), Quaternion.identity).GetComponent<NormalDamageLine>();
            tmp.transform.eulerAngles = new Vector3(0, 0, 90);
            // The second argument falls linearly from 10. Example: with repetitions 30 the divisor
            // is 37, so i = 0 gives 10 and i = 30 gives 10 − 300/37 ≈ 1.89.
            tmp.StartCoroutine(tmp.Mode01(0.06f, -i*10/(repetitions+7) + 10, 0, 12));
            tmp.targetType = "Player";
            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator Attack06(int repetitions)
    {
        // Whatever repetitions is, a single line is spawned, and the coroutine ends at once.
        NormalDamageLine tmp = Instantiate(normalDamageLineObject, new Vector2(15, 0), Quaternion.identity).GetComponent<NormalDamageLine>();
        tmp.StartCoroutine(tmp.Mode03(2.5f, -3.5f, 12));
        tmp.targetType = "Player";
        yield break;
    }

    IEnumerator Attack07()
    {
        // A new GameObject starts at the world origin, so every blaster is placed relative to (0,
        // 0).
        GameObject braster = new GameObject("Braster");

        // The inclusive bounds give 73 blasters. Each one is rotated 10° before it spawns, so the
        // first sits at 10° and the set wraps the circle about twice over about 7.3 s.
        for(int i = 0; i <= 72; i ++)
        {
            braster.transform.Rotate(0, 0, 10);
            NotGasterBraster tmp = Instantiate(notGasterBraster, braster.transform.position, braster.transform.rotation).GetComponent<NotGasterBraster>();
            tmp.targetType = "Player";
            // This moves the blaster 10 units along the opposite of its own rotated up axis, which
            // puts it on a circle of radius 10 around the origin.
            tmp.transform.Translate(0, -10, 0);
            tmp.shirinkSpeed = 0.007f;

            yield return new WaitForSeconds(0.1f);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
