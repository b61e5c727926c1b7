/*
 * Runs a scripted mid-boss phase. Main is one coroutine timeline that reshapes the arena through
 * the WallSizeController found in _Start. It starts bullet-pattern coroutines in turn, awaiting
 * some and letting others overlap. _Start must run before Main, because it fills targetPlayer, the
 * recorded player health and the wall controller. Each pattern spawns bullet prefabs, sets their
 * speed or rotateSpeed and sets targetType to "Player"; the spinning patterns steer their spawn
 * angles with a temporary empty GameObject used as an emitter. _End hurts every object tagged
 * HurtTrigger by 999 and calls Player.Hurt with the difference between current health and the
 * health read in _Start.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiddleBossPhase001 : PhaseBase
{
    /// <summary>
    /// Found by the Walls object's name in _Start. Main starts every Deformation coroutine on this
    /// component, so those coroutines run on that object rather than on this phase.
    /// </summary>
    WallSizeController wallSizeController;

    public GameObject normalBulletPrefab;
    public GameObject musicNotesBullet;
    public GameObject elongatedBullet;

    public GameObject targetPlayer;

    /// <summary>
    /// Player health read once in _Start; _End compares current health against it.
    /// </summary>
    float playersMaxHealth;

    /// <summary>
    /// Played once, when CurveStrongDanmaku starts firing.
    /// </summary>
    [SerializeField] AudioSource attackAudio;

    protected override void _Start()
    {
        ApplyEnvironment(new GameBase.Environments(new Color(0.17f, 0.2f, 0.2f, 1), new Color(0.3f, 0.3f, 0.3f, 1)), 1);
        targetPlayer = GameObject.Find("Player");
        playersMaxHealth = targetPlayer.GetComponent<Player>().health;
        wallSizeController = GameObject.Find("Walls").GetComponent<WallSizeController>();
    }

    protected override void _Update()
    {
        
    }

    protected override IEnumerator Main()
    {
        yield return new WaitForSeconds(1);
        // Yielding on the started coroutine makes Main wait until this deformation finishes. The
        // later deformations are not awaited and run alongside the attacks.
        yield return wallSizeController.StartCoroutine(
            wallSizeController.Deformation(new Vector2(0, -5), new Vector2(10, 2), 1)
            );
        yield return new WaitForSeconds(1);

        // i runs 0 to 5, so there are six rounds, each Attack01 then Attack02 1.5 s apart, 18 s in
        // all. The attacks are not awaited; each spends 0.5 s spawning five bullets, well within
        // the gap.
        for (int i = 0; i <= 5; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so the gap index is 0..4,
            // any of the five bullets.
            StartCoroutine(Attack01(Random.Range(0, 5), 5));
            yield return new WaitForSeconds(1.5f);
            StartCoroutine(Attack02(Random.Range(0, 5), 5));
            yield return new WaitForSeconds(1.5f);
        }

        yield return new WaitForSeconds(1);
        yield return wallSizeController.StartCoroutine(
            wallSizeController.Deformation(new Vector2(0, 0), new Vector2(2, 10), 0.5f)
            );
        yield return new WaitForSeconds(1);
        
        // Attack03(20) spawns one bullet every 0.5 s for 10 s, so the 12 s wait below lets it
        // finish with 2 s to spare.
        StartCoroutine(Attack03(20));
        
        yield return new WaitForSeconds(12);

        // Not awaited: this deformation runs during the 5 s wait.
        wallSizeController.StartCoroutine(
            wallSizeController.Deformation(new Vector2(0, 0), new Vector2(3, 3), 1)
            );

        yield return new WaitForSeconds(5);

        // Attack07(10) spawns 11 notes (i runs 0 to 10) 0.5 s apart, about 5.5 s, which fits
        // inside the 7 s wait.
        StartCoroutine(Attack07(10));

        yield return new WaitForSeconds(7);
        wallSizeController.StartCoroutine(
            wallSizeController.Deformation(new Vector2(0, -4), new Vector2(10, 6), 1)
            );

        // Awaited: 145 iterations at 0.1 s keep Main here for about 14.5 s, while the deformation
        // started just above runs meanwhile.
        yield return StartCoroutine(Attack08(144));

        yield return new WaitForSeconds(5);

        // Attack09(72) runs 73 bursts 0.2 s apart, about 14.6 s, and is not awaited; the 18 s wait
        // covers it.
        StartCoroutine(Attack09(72));

        yield return new WaitForSeconds(18);

        wallSizeController.StartCoroutine(
            wallSizeController.Deformation(new Vector2(0, 0), new Vector2(30, 20), 1)
            );

        // Started by name rather than from an IEnumerator. Main ends here while this pattern keeps
        // running on its own: a 1 s delay plus 240 waves at 0.1 s.
        StartCoroutine("CurveStrongDanmaku");
    }

    protected override void _End()
    {
        // Every object tagged HurtTrigger must carry an ObjectBase; otherwise GetComponent returns
        // null and the Hurt call throws.
        foreach(GameObject notDestroyEnemy in GameObject.FindGameObjectsWithTag("HurtTrigger"))
        {
            notDestroyEnemy.GetComponent<ObjectBase>().Hurt(999);
        }

        // The argument is current health minus the health read in _Start. Starting at 10 and
        // ending at 7 gives 7 - 10 = -3, so the argument is zero or negative whenever health has
        // only dropped.
        this.targetPlayer.GetComponent<Player>().Hurt(targetPlayer.GetComponent<Player>().health - playersMaxHealth);
    }

    /// <summary>
    /// Lays five bullets from left to right at x = 2i - 4 (that is -4, -2, 0, 2, 4) on y = 0, one
    /// every 0.1 s. The bullet at index notToHit is destroyed at once, leaving a gap; the rest fall
    /// at speed (0, -0.03) and are destroyed after 3 s. bullets[i] is always the instance just
    /// added, because each pass adds exactly one.
    /// </summary>
    private IEnumerator Attack01(int notToHit, int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {
            Debug.Log(i.ToString() + " , " + (-2 * i + 4).ToString());
            bullets.Add(Instantiate(normalBulletPrefab, new Vector2(2 * i - 4, 0), new Quaternion(0, 0, 0, 0)));
            if (i != notToHit)
            {
                bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                bullets[i].GetComponent<NormalBullet>().targetType = "Player";
                Destroy(bullets[i], 3f);
            }
            else
            {
                Destroy(bullets[i]);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Mirrors Attack01: x = -2i + 4 gives 4, 2, 0, -2, -4, so the row builds from right to left
    /// and notToHit counts from the right. For example, notToHit 0 removes the bullet at x = 4.
    /// </summary>
    private IEnumerator Attack02(int notToHit, int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {
            bullets.Add(Instantiate(normalBulletPrefab, new Vector2(-2 * i + 4, 0), new Quaternion(0, 0, 0, 0)));
            if (i != notToHit)
            {
                Debug.Log(i.ToString() + " , " + (-2 * i + 4).ToString());
                bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                bullets[i].GetComponent<NormalBullet>().targetType = "Player";
                Destroy(bullets[i], 3f);
            }
            else
            {
                Destroy(bullets[i]);
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Fires one bullet every 0.5 s from x = 8, moving left at 0.03 with a 3 s lifetime.
    /// Random.Range(0, 6) yields 0..5, so y = -2r + 5 is one of 5, 3, 1, -1, -3, -5.
    /// </summary>
    private IEnumerator Attack03(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions - 1; i++)
        {
            bullets.Add(Instantiate(normalBulletPrefab, new Vector2(8, -2 * UnityEngine.Random.Range(0, 6) + 5), new Quaternion(0, 0, 0, 0)));
            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(-0.03f, 0);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 3f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Mirrors Attack03 from x = -8, moving right with a 6 s lifetime. The loop bound is the
    /// literal 10, so it fires 11 bullets (i from 0 to 10).
    /// </summary>
    private IEnumerator Attack04(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= 10; i++)
        {
            bullets.Add(Instantiate(normalBulletPrefab, new Vector2(-8, -2 * UnityEngine.Random.Range(0, 6) + 5), new Quaternion(0, 0, 0, 0)));
            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0.03f, 0);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 6f);
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Fires repetitions + 1 bullets 0.3 s apart, each from a random side: case 0 is the top (y =
    /// 10), 1 the right (x = 16), 2 the bottom (y = -10) and 3 the left (x = -16). Each moves
    /// toward the opposite side at 0.03. The other coordinate is Random.Range(-5, 5), an integer
    /// from -5 to 4.
    /// </summary>
    private IEnumerator Attack05(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();

        for (int i = 0; i <= repetitions; i++)
        {
            switch (UnityEngine.Random.Range(0, 4))
            {
                case 0:
                    bullets.Add(Instantiate(normalBulletPrefab, new Vector2(UnityEngine.Random.Range(-5, 5), 10), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.03f);
                    break;
                case 1:
                    bullets.Add(Instantiate(normalBulletPrefab, new Vector2(16f, UnityEngine.Random.Range(-5, 5)), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(-0.03f, 0);
                    break;
                case 2:
                    bullets.Add(Instantiate(normalBulletPrefab, new Vector2(UnityEngine.Random.Range(-5, 5), -10), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, 0.03f);
                    break;
                case 3:
                    bullets.Add(Instantiate(normalBulletPrefab, new Vector2(-16f, UnityEngine.Random.Range(-5, 5)), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0.03f, 0);
                    break;
            }
            // Random.Range(0, 4) returns only 0..3, so one of the cases has always added
            // bullets[i] by this point.
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 6f);
            yield return new WaitForSeconds(0.3f);
        }
    }

    /// <summary>
    /// Places repetitions + 1 bullets on a ring. Each bullet copies the emitter's angle minus 180°,
    /// then Translate(0, 15, 0) moves it 15 units along its own up axis, away from the emitter at
    /// the origin.
    /// </summary>
    private IEnumerator Attack06(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();
        GameObject generater = Instantiate(new GameObject("BulletGene"), new Vector2(0, 0), Quaternion.identity);

        for (int i = 0; i <= repetitions; i ++)
        {
            bullets.Add(Instantiate(normalBulletPrefab, generater.transform.position, new Quaternion(0, 0, 0, 0)));
            bullets[i].transform.eulerAngles = new Vector3(0, 0, generater.transform.eulerAngles.z - 180);
            bullets[i].GetComponent<NormalBullet>().transform.Translate(0, 15, 0);
            bullets[i].GetComponent<NormalBullet>().speed = new Vector2(0, -0.04f);
            bullets[i].GetComponent<NormalBullet>().targetType = "Player";
            Destroy(bullets[i], 6);
            // This is integer division: repetitions 7 gives a 51° turn, not 51.43°.
            generater.transform.Rotate(0, 0, 360 / repetitions);
            yield return new WaitForSeconds(0.05f);
        }
    }

    /// <summary>
    /// Spawns repetitions + 1 music-note bullets 0.5 s apart, each at a random corner (±25, ±25)
    /// and heading diagonally back toward the origin. Dividing 0.03 by √2 on both axes keeps the
    /// speed's length at 0.03: (0.0212, 0.0212) has length 0.03.
    /// </summary>
    private IEnumerator Attack07(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();
        for (int i = 0; i <= repetitions; i++)
        {
            switch (Random.Range(0, 4))
            {
                case 0:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(25, 25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed = 
                        new Vector2(-0.03f / Mathf.Sqrt(2), -0.03f / Mathf.Sqrt(2));
                    break;
                case 1:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(25, -25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed =
                        new Vector2(-0.03f / Mathf.Sqrt(2), 0.03f / Mathf.Sqrt(2));
                    break;
                case 2:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(-25, -25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed =
                        new Vector2(0.03f / Mathf.Sqrt(2), 0.03f / Mathf.Sqrt(2));
                    break;
                case 3:
                    bullets.Add(Instantiate(musicNotesBullet, new Vector2(-25, 25), new Quaternion(0, 0, 0, 0)));
                    bullets[i].GetComponent<MusicNotesBullet>().speed =
                        new Vector2(0.03f / Mathf.Sqrt(2), -0.03f / Mathf.Sqrt(2));
                    break;
            }
            bullets[i].GetComponent<MusicNotesBullet>().targetType = "Player";
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Two emitters start at (0, 10) with the same angle and turn 25° per step in opposite senses,
    /// so their patterns mirror each other. Each step spawns two bullets from each emitter with its
    /// current rotation and speeds of (0, 0.03) and (0, -0.03). With repetitions 144 that is 145
    /// steps and 580 bullets. Only the emitters are destroyed at the end.
    /// </summary>
    private IEnumerator Attack08(int repetitions)
    {
        List<GameObject> bulletsR = new List<GameObject>();
        List<GameObject> bulletsL = new List<GameObject>();
        GameObject bulletsGeneratorR = new GameObject("MagicGeneR");
        bulletsGeneratorR.transform.position = new Vector2(0, 10);
        GameObject bulletsGeneratorL = new GameObject("MagicGeneL");
        bulletsGeneratorL.transform.position = new Vector2(0, 10);
        for (int i = 0; i <= repetitions; i++)
        {
            bulletsR.Add(Instantiate(normalBulletPrefab, 
                bulletsGeneratorR.transform.position, 
                bulletsGeneratorR.transform.rotation));
            // Count - 1 indexes the bullet just added; each pass adds two bullets to each list, so
            // i no longer matches the index.
            bulletsR[bulletsR.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 3 / 100f);
            bulletsR[bulletsR.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsR.Add(Instantiate(normalBulletPrefab, 
                bulletsGeneratorR.transform.position, 
                bulletsGeneratorR.transform.rotation));
            bulletsR[bulletsR.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, -3 / 100f);
            bulletsR[bulletsR.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsGeneratorR.transform.Rotate(0, 0, 25);


            bulletsL.Add(Instantiate(normalBulletPrefab, 
                bulletsGeneratorL.transform.position, 
                bulletsGeneratorL.transform.rotation));
            bulletsL[bulletsL.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 3 / 100f);
            bulletsL[bulletsL.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsL.Add(Instantiate(normalBulletPrefab,
                bulletsGeneratorL.transform.position,
                bulletsGeneratorL.transform.rotation));
            bulletsL[bulletsL.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, -3 / 100f);
            bulletsL[bulletsL.Count - 1].GetComponent<NormalBullet>().targetType = "Player";

            bulletsGeneratorL.transform.Rotate(0, 0, -25);

            yield return new WaitForSeconds(0.1f);
        }
        Destroy(bulletsGeneratorR);
        Destroy(bulletsGeneratorL);
    }

    /// <summary>
    /// Every 0.2 s fires a burst of four elongated bullets from the emitter at (0, 10), repetitions
    /// + 1 bursts in all. The code reads NormalBullet from these elongatedBullet instances.
    /// </summary>
    private IEnumerator Attack09(int repetitions)
    {
        List<GameObject> bullets = new List<GameObject>();
        GameObject bulletsGenerator = new GameObject("MagicGene");
        bulletsGenerator.transform.position = new Vector2(0, 10);

        for (int i = 0; i <= repetitions; i++)
        {
            // Four shots 90° apart make a cross, since 4 × 90 = 360. The extra 19° per burst makes
            // the cross spin.
            for (int j = 0; j <= 3; j++)
            {
                bullets.Add(Instantiate(elongatedBullet,
                bulletsGenerator.transform.position,
                bulletsGenerator.transform.rotation));
                bullets[bullets.Count - 1].GetComponent<NormalBullet>().speed = new Vector2(0, 3 / 100f);
                bullets[bullets.Count - 1].GetComponent<NormalBullet>().targetType = "Player";
                bulletsGenerator.transform.Rotate(0, 0, 90);
            }
            // After the four 90° turns the emitter is back at its starting angle, so this 19°
            // alone advances it: burst n starts at 19n degrees mod 360.
            bulletsGenerator.transform.Rotate(0, 0, 19);

            yield return new WaitForSeconds(0.2f);
        }
        Destroy(bulletsGenerator);
    }

    /// <summary>
    /// Waits 1 s, plays attackAudio, then fires 120 waves 0.1 s apart. The base angle 4j - 45 grows
    /// 4° per wave, from -41° at j = 1 to 435° at j = 120. Then 120 more waves use -4j - 45 and
    /// sweep back the other way. Each wave spawns 20 elongated bullets at this object's position.
    /// </summary>
    private IEnumerator CurveStrongDanmaku()
    {
        yield return new WaitForSeconds(1);
        attackAudio.Play();
        for (int j = 1; j <= 120; j++)
        {
            // l steps the angle by 90°, so the ten angles fall on four directions 90° apart; at j
            // = 1 these are 49°, 139°, 229° and 319°.
            for (int l = 1; l <= 10; l++)
            {
                NormalBullet bulletRight = Instantiate(elongatedBullet,
                    transform.position, Quaternion.Euler(0, 0, (4 * j - 45) + 90 * l)).GetComponent<NormalBullet>();
                bulletRight.rotateSpeed = 60;
                bulletRight.targetType = "Player";

                // Same position and angle as bulletRight; only the sign of rotateSpeed differs, 60
                // against -60.
                NormalBullet bulletLeft = Instantiate(elongatedBullet,
                    transform.position, Quaternion.Euler(0, 0, (4 * j - 45) + 90 * l)).GetComponent<NormalBullet>();
                bulletLeft.rotateSpeed = -60;
                bulletLeft.targetType = "Player";
            }
            yield return new WaitForSeconds(0.1f);
        }
        for (int j = 1; j <= 120; j++)
        {
            for (int l = 1; l <= 10; l++)
            {
                NormalBullet bulletRight = Instantiate(elongatedBullet,
                    transform.position, Quaternion.Euler(0, 0, (-4 * j - 45) + 90 * l)).GetComponent<NormalBullet>();
                bulletRight.rotateSpeed = 60;
                bulletRight.targetType = "Player";

                NormalBullet bulletLeft = Instantiate(elongatedBullet,
                    transform.position, Quaternion.Euler(0, 0, (-4 * j - 45) + 90 * l)).GetComponent<NormalBullet>();
                bulletLeft.rotateSpeed = -60;
                bulletLeft.targetType = "Player";
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
