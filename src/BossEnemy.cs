/*
 * Runs a scripted boss fight. Start finds the WallSizeController on the object named "Walls" and
 * starts Brain, which works through a fixed timeline: it calls that controller's Deformation
 * coroutine and launches the AttackNN bullet patterns, with waits in between. Each attack
 * instantiates a bullet prefab, gives it a speed and the targetType "Player", and spaces the
 * spawns with WaitForSeconds. An attack started with a bare StartCoroutine runs beside Brain, so
 * it can overlap later phases. An attack wrapped in yield return holds Brain until the attack
 * ends. Attack01 to Attack06 schedule Destroy on their bullets, but Attack07, Attack08 and
 * Attack09 leave their bullets alive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossEnemy : MonoBehaviour
{
    /// <summary>
    /// Set once in Start and used by every deformation in Brain. If no "Walls" object exists, Find
    /// returns null and the GetComponent call throws.
    /// </summary>
    private WallSizeController wallSizeController;
    /// <summary>
    /// The prefab must carry a NormalBullet, because Attack01 to Attack06 and Attack08 configure it
    /// through GetComponent&lt;NormalBullet&gt;.
    /// </summary>
    [SerializeField] public GameObject normalBullet;
    /// <summary>
    /// Attack07 configures this prefab through GetComponent&lt;MusicNotesBullet&gt;.
    /// </summary>
    [SerializeField] public GameObject musicNotesBullet;
    /// <summary>
    /// Attack09 reads a NormalBullet component from this prefab, not a separate type.
    /// </summary>
    [SerializeField] public GameObject elongatedBullet;

    // Start is called before the first frame update
    void Start()
    {
        wallSizeController = GameObject.Find("Walls").GetComponent<WallSizeController>();
        // Starting the coroutine by its string name is what lets StopCoroutine("Brain") halt the
        // whole timeline.
        StartCoroutine("Brain");
    }

    IEnumerator Brain()
    {
        yield return new WaitForSeconds(2);
        // Deformation runs on the walls' own MonoBehaviour, and yielding the returned Coroutine
        // makes Brain wait until that deformation finishes.
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, -5), new Vector2(10, 2), 0.5f));

        yield return new WaitForSeconds(1);

        // The bounds 0..5 are inclusive, so six rounds run. Each Attack01/Attack02 call spawns for
        // about 5 × 0.1 s = 0.5 s, which is less than the 0.75 s gap, so consecutive sweeps do not
        // overlap while spawning.
        for (int i = 0; i <= 5; i++)
        {
            // Random.Range with ints excludes the max, so the gap index is any of the five lanes,
            // 0..4.
            StartCoroutine(Attack01(Random.Range(0, 5), 5));
            yield return new WaitForSeconds(0.75f);
            StartCoroutine(Attack02(Random.Range(0, 5), 5));
            yield return new WaitForSeconds(0.75f);
        }

        yield return new WaitForSeconds(1);
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(2, 10), 0.5f));
        yield return new WaitForSeconds(1);

        // Attack03(20) spawns for about 20 × 0.5 s = 10 s, so it is still firing from the right
        // when Attack04 starts firing from the left 5 s later.
        StartCoroutine(Attack03(20));
        yield return new WaitForSeconds(5);
        // Attack04's loop runs i = 0..10 whatever value is passed, giving 11 bullets over about
        // 5.5 s, which fits within the 6 s wait.
        StartCoroutine(Attack04(10));
        yield return new WaitForSeconds(6);
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(10, 10), 0.5f));
        // Attack05(50) spawns 51 bullets at 0.3 s intervals, about 15.3 s, so it keeps firing
        // through the following waits and deformations.
        StartCoroutine(Attack05(50));
        yield return new WaitForSeconds(5);
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(5, 5), 0.5f));
        yield return new WaitForSeconds(5);

        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(10, 0), new Vector2(10, 10), 2));
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(10, -3), new Vector2(10, 10), 1));
        yield return wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(-10, -3), new Vector2(10, 10), 4));
        // This call is not yielded, so the 1 s wait below starts while this deformation is still
        // running.
        wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(10, 10), 2));

        yield return new WaitForSeconds(1);
        // Each ring takes about 72 × 0.05 s ≈ 3.6 s, so rings started 2 s apart overlap.
        StartCoroutine(Attack06(72));
        yield return new WaitForSeconds(2);
        StartCoroutine(Attack06(72));
        yield return new WaitForSeconds(2);
        StartCoroutine(Attack06(72));
        yield return new WaitForSeconds(2);
        StartCoroutine(Attack06(72));
        yield return new WaitForSeconds(7);

        // This deformation and Attack07 are both left running while Brain waits. Attack07(10)
        // fires 11 notes, about 5.5 s of spawning.
        wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(5, 5), 1));
        StartCoroutine(Attack07(10));
        yield return new WaitForSeconds(7);
        wallSizeController.StartCoroutine(wallSizeController.Deformation(new Vector2(0, 0), new Vector2(10, 10), 1));
        // Brain is blocked here for Attack08's 145 steps, about 14.5 s.
        yield return StartCoroutine(Attack08(144));

        yield return new WaitForSeconds(2);
        // Brain ends right after launching this final pattern, so nothing follows it.
        StartCoroutine(Attack09(144));

    }


    /// <summary>
    /// Sweeps a row of bullets from left to right at x = 2i − 4 on y = 0. With repetitions 5 that
    /// is x = −4, −2, 0, 2, 4. The bullet at index notToHit is removed at once, which leaves a gap.
    /// Example: notToHit 1 leaves x = −2 empty. If notToHit is outside 0..repetitions−1, no gap
    /// appears.
    /// </summary>
    IEnumerator Attack01(int notToHit, int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {
            Debug.Log(i.ToString() + " , " + (-2 * i + 4).ToString());
            // Each iteration adds exactly one element, so bullets[i] below is always the bullet
            // created in this step.
            bullets.Add(Instantiate(normalBullet, new Vector2(2 * i - 4, 0), new Quaternion(0, 0, 0, 0)));

            if (i != notToHit)
            {
                bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                bullets[i].GetComponent<NormalBullet>().targetType = "Player";
                Destroy(bullets[i], 3);
            }
            else
            {
                // The gap bullet is still instantiated for a moment and then destroyed in the same
                // frame, so that lane stays open.
                Destroy(bullets[i]);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Mirror of Attack01: x = −2i + 4 runs 4, 2, 0, −2, −4 from right to left. The same gap index
    /// therefore lands on the mirrored lane; notToHit 1 leaves x = 2 open.
    /// </summary>
    IEnumerator Attack02(int notToHit, int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {

            bullets.Add(Instantiate(normalBullet, new Vector2(-2 * i + 4, 0), new Quaternion(0, 0, 0, 0)));
            if (i != notToHit)
            {
                Debug.Log(i.ToString() + " , " + (-2 * i + 4).ToString());
                bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                bullets[i].GetComponent<NormalBullet>().targetType = "Player";
                Destroy(bullets[i], 3);
            }
            else
            {
                Destroy(bullets[i]);
            }

            yield return new WaitForSeconds(0.1f);
        }
    }

    IEnumerator Attack03(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {
            // Random.Range(0, 6) yields 0..5, so y takes one of 5, 3, 1, −1, −3, −5. Each bullet
            // starts at x = 8 and is given a leftward speed.
            bullets.Add(Instantiate(normalBullet, new Vector2(8, -2 * Random.Range(0, 6) + 5), new Quaternion(0, 0, 0, 0)));
            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(-0.03f, 0);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";

            Destroy(bullets[i], 3);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Attack04(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= 10; i++)
        {
            // Same lanes as Attack03, but the bullets start at x = −8 with a rightward speed and
            // live 6 s instead of 3 s.
            bullets.Add(Instantiate(normalBullet, new Vector2(-8, -2 * Random.Range(0, 6) + 5), new Quaternion(0, 0, 0, 0)));
            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0.03f, 0);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";

            Destroy(bullets[i], 6);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator Attack05(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        // The bounds are inclusive, so repetitions + 1 bullets are fired.
        for (int i = 0; i <= repetitions; i++)
        {
            // The four cases cover every value Random.Range(0, 4) can return, so each iteration
            // adds exactly one bullet and bullets[i] at the end is valid. The integer
            // Random.Range(-5, 5) gives offsets −5..4.
            switch (Random.Range(0, 4))
            {
                case 0:
                    // Top edge: starts at y = 10 and moves down. The cases that follow are the
                    // right edge (x = 16, moving left), the bottom edge (y = −10, moving up) and
                    // the left edge (x = −16, moving right).
                    bullets.Add(Instantiate(normalBullet, new Vector2(Random.Range(-5, 5), 10), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                    break;

                case 1:
                    bullets.Add(Instantiate(normalBullet, new Vector2(16, Random.Range(-5, 5)), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(-0.03f, 0);
                    break;

                case 2:
                    bullets.Add(Instantiate(normalBullet, new Vector2(Random.Range(-5, 5), -10), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, 0.03f);
                    break;

                case 3:
                    bullets.Add(Instantiate(normalBullet, new Vector2(-16, Random.Range(-5, 5)), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0.03f, 0);
                    break;
            }

            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 6);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Fires a ring of repetitions bullets that start 15 units out from the origin and travel
    /// inward.
    /// </summary>
    IEnumerator Attack06(int repetitions)
    {
        // Instantiate clones a new GameObject, so two "BulletGene" objects are made; both are
        // destroyed when the ring is done, the template found by its name.
        GameObject generater = Instantiate(new GameObject("BulletGene"), new Vector2(0, 0), Quaternion.identity);
        // Holds one bullet per step, so bullets[i] is the bullet just spawned.
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i < repetitions; i++)
        {

            bullets.Add(Instantiate(normalBullet, generater.transform.position, new Quaternion(0, 0, 0, 0)));
            // The bullet faces 180° away from the generator's current angle. Example: the
            // generator at 0° gives the bullet 180°, so its local up points to world (0, −1).
            bullets[i].transform.eulerAngles = new Vector3(0, 0, generater.transform.eulerAngles.z - 180);

            // Translate works in the bullet's local space by default, so this places it 15 units
            // along its rotated up axis. In the example above that puts the bullet at (0, −15).
            bullets[i].GetComponent<NormalBullet>().transform.Translate(0, 15, 0);

            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.04f);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 6);
            // Integer division: 360 / 72 = 5°, so 72 shots close the ring.
            generater.transform.Rotate(0, 0, 360 / repetitions);
            yield return new WaitForSeconds(0.05f);
        }
        Destroy(generater);
        Destroy(GameObject.Find("BulletGene"));


    }
    IEnumerator Attack07(int repetitions)
    {

        List<GameObject> bullets = new List<GameObject>();

        // The bounds are inclusive: repetitions 10 gives 11 notes, one every 0.5 s.
        for (int i = 0; i <= repetitions; i++)
        {
            // Each case spawns at one corner (±25, ±25) with both speed components set to
            // ±0.03/√2, pointing diagonally back toward the origin with magnitude 0.03.
            switch (Random.Range(0, 4))
            {
                case 0:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(25, 25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed = new Vector2(-0.03f / Mathf.Sqrt(2), -0.03f / Mathf.Sqrt(2));
                    break;

                case 1:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(25, -25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed = new Vector2(-0.03f / Mathf.Sqrt(2), 0.03f / Mathf.Sqrt(2));
                    break;

                case 2:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(-25, -25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed = new Vector2(0.03f / Mathf.Sqrt(2), 0.03f / Mathf.Sqrt(2));
                    break;

                case 3:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(-25, 25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed = new Vector2(0.03f / Mathf.Sqrt(2), -0.03f / Mathf.Sqrt(2));
                    break;
            }



            bullets[i].GetComponent<MusicNotesBullet>().targetType = "Player";
            yield return new WaitForSeconds(0.5f);
        }

    }

    /// <summary>
    /// Two emitters start at (0, 10) with the same rotation. Each step, each emitter fires a pair
    /// of bullets with opposite speeds along its current rotation. The first emitter then turns
    /// +22° and the second −22°, so their spirals wind in opposite directions.
    /// </summary>
    IEnumerator Attack08(int repetitions)
    {
        List<GameObject> bullets1 = new List<GameObject>();
        List<GameObject> bullets2 = new List<GameObject>();

        GameObject bulletsGenerator1 = new GameObject("MagicGeneR");
        bulletsGenerator1.transform.position = new Vector2(0, 10);

        GameObject bulletsGenerator2 = new GameObject("MagicGeneL");
        bulletsGenerator2.transform.position = new Vector2(0, 10);

        // With repetitions 144, the inclusive loop runs 145 steps and makes 580 bullets. Each
        // emitter turns 145 × 22° = 3190°, almost nine full turns.
        for (int i = 0; i <= repetitions; i++)
        {
            // Indexing with Count − 1 addresses the bullet that was just added, since two bullets
            // are added per list each step.
            bullets1.Add(Instantiate(normalBullet, bulletsGenerator1.transform.position, bulletsGenerator1.transform.rotation));
            bullets1[bullets1.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 0.03f);
            bullets1[bullets1.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bullets1.Add(Instantiate(normalBullet, bulletsGenerator1.transform.position, bulletsGenerator1.transform.rotation));
            bullets1[bullets1.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
            bullets1[bullets1.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsGenerator1.transform.Rotate(0, 0, 22);

            bullets2.Add(Instantiate(normalBullet, bulletsGenerator2.transform.position, bulletsGenerator2.transform.rotation));
            bullets2[bullets2.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 0.03f);
            bullets2[bullets2.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bullets2.Add(Instantiate(normalBullet, bulletsGenerator2.transform.position, bulletsGenerator2.transform.rotation));
            bullets2[bullets2.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
            bullets2[bullets2.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsGenerator2.transform.Rotate(0, 0, -22);

            yield return new WaitForSeconds(0.1f);
        }
        // Only the emitters are destroyed; the bullets are left alive.
        Destroy(bulletsGenerator1);
        Destroy(bulletsGenerator2);

    }

    /// <summary>
    /// Each step fires four elongated bullets 90° apart, a cross; the pattern then advances 16°.
    /// </summary>
    IEnumerator Attack09(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        GameObject bulletGenerator = new GameObject("MagicGene");
        bulletGenerator.transform.position = new Vector2(0, 10);

        for (int i = 0; i <= repetitions; i++)
        {
            // The four 90° turns add up to 360°, so the generator returns to its starting angle
            // before the 16° advance below.
            for (int j = 0; j <= 3; j++)
            {
                bullets.Add(Instantiate(elongatedBullet, bulletGenerator.transform.position, bulletGenerator.transform.rotation));
                bullets[bullets.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 0.03f);
                bullets[bullets.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

                bulletGenerator.transform.Rotate(0, 0, 90);
            }

            bulletGenerator.transform.Rotate(0, 0, 16);
            yield return new WaitForSeconds(0.1f);
        }
        Destroy(bulletGenerator);

    }
}
