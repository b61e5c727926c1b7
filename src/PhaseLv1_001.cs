/*
 * Scripts a stage as a fixed timeline of EnemySpawner instances. Main places each spawner at y =
 * 10, turned 180° on z, and starts its Spawn coroutine with an enemy prefab and the player,
 * waiting set times between waves. After the first wave it starts LikeUpdate, which refills the
 * field with small enemies whenever no object tagged Enemy remains. _Start must run first to find
 * the player and record its health, which _End uses the same way MiddleBossPhase001 does.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PhaseLv1_001 : PhaseBase
{
    [Header("Enemys")]
    [SerializeField] GameObject zakoEnemyPrefab;
    [SerializeField] GameObject beeamEnemyPrefab;
    [SerializeField] GameObject danmakuEnemyPrefab;
    [SerializeField] GameObject strongStreightEnemyPrefab;

    [Space(10)]
    public GameObject enemySpawner;

    GameObject targetPlayer;

    /// <summary>
    /// Holds only the most recently created spawner; each new spawn overwrites it.
    /// </summary>
    GameObject nowContorolSpawner;

    float playersMaxHealth;

    protected override void _Start()
    {
        ApplyEnvironment(new GameBase.Environments(new Color(0.17f, 0.2f, 0.2f, 1), new Color(0.3f, 0.3f, 0.3f, 1)), 1);
        targetPlayer = GameObject.Find("Player");
        playersMaxHealth = targetPlayer.GetComponent<Player>().health;
    }

    protected override void _Update()
    {
        
    }

    protected override IEnumerator Main()
    {
        Debug.Log("PhaseLv1_001 Start!!");
        // i runs 0 to 6, giving seven spawners at x = 3i - 6 (-6, -3, 0, 3, 6, 9, 12), one every
        // 0.5 s.
        for (int i = 0; i <= 6; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            // The Spawn coroutine is started on the spawner's own component, so it runs on that
            // object rather than on this phase.
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
                nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemyPrefab, targetPlayer)
            );
            
            yield return new WaitForSeconds(0.5f);
        }
        // Started by name and never stopped in this class, so the refill check outlives Main.
        StartCoroutine("LikeUpdate");
            yield return new WaitForSeconds(15);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(strongStreightEnemyPrefab, targetPlayer)
        );
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemyPrefab, targetPlayer)
        );
            yield return new WaitForSeconds(5);
        // Five spawners at x = -6, -3, 0, 3, 6.
        for (int i = 0; i <= 4; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
                nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemyPrefab, targetPlayer)
            );

            yield return new WaitForSeconds(0.5f);
        }
            yield return new WaitForSeconds(22);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-3, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemyPrefab, targetPlayer)
        );
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemyPrefab, targetPlayer)
        );
            yield return new WaitForSeconds(10);
        for (int i = 0; i <= 4; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
                nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemyPrefab, targetPlayer)
            );

            yield return new WaitForSeconds(0.5f);
        }
            yield return new WaitForSeconds(10);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(0, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(danmakuEnemyPrefab, targetPlayer)
        );
            yield return new WaitForSeconds(10);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(strongStreightEnemyPrefab, targetPlayer)
        );
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(strongStreightEnemyPrefab, targetPlayer)
        );
            yield return new WaitForSeconds(20);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(0, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(danmakuEnemyPrefab, targetPlayer)
        );
        // Three spawners at x = -6, -3, 0; Main then ends, leaving LikeUpdate running.
        for (int i = 0; i <= 2; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
                nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemyPrefab, targetPlayer)
            );

            yield return new WaitForSeconds(0.5f);
        }

        yield break;
    }

    /// <summary>
    /// Waits 5 s and checks again, so a brief moment with no enemies does not cause a refill. If
    /// the field is still empty, it places four spawners at x = 3i - 3 (-3, 0, 3, 6).
    /// </summary>
    IEnumerator Batunagi()
    {
        Debug.Log("Batunagi");
        yield return new WaitForSeconds(5);
        if (GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
        {
            for (int i = 0; i <= 3; i++)
            {
                nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 3, 10), Quaternion.Euler(0, 0, 180));
                nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
                    nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemyPrefab, targetPlayer)
                );

                yield return new WaitForSeconds(0.5f);
            }
        }
    }

    /// <summary>
    /// Checks once per second for objects tagged Enemy. While the count stays zero it starts a new
    /// Batunagi every second, so about five can be waiting at once. Each one that still finds no
    /// enemies after its own 5 s spawns its own four.
    /// </summary>
    IEnumerator LikeUpdate()
    {
        while(true)
        {
            if(GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
            {
                StartCoroutine("Batunagi");
            }
            yield return new WaitForSeconds(1);
        }
    }

    protected override void _End()
    {
        foreach (GameObject notDestroyEnemy in GameObject.FindGameObjectsWithTag("HurtTrigger"))
        {
            notDestroyEnemy.GetComponent<ObjectBase>().Hurt(999);
        }

        // Same as MiddleBossPhase001._End: the argument is current health minus the health read in
        // _Start.
        this.targetPlayer.GetComponent<Player>().Hurt(targetPlayer.GetComponent<Player>().health - playersMaxHealth);
    }

}
