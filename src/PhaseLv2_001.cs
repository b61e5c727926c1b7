/*
 * Scripts one enemy wave timeline for a level phase. _Start tints the scene and records the
 * player's health, and Main then places enemy spawners across the top of the screen at timed gaps,
 * each spawning one enemy prefab aimed at the player. After the first row, LikeUpdate checks once
 * a second and starts Batunagi to add a short row of basic enemies whenever no Enemy-tagged object
 * remains. _End passes 999 to Hurt on every HurtTrigger object and hands Hurt the gap between the
 * player's current and recorded health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lv2-1のフェーズ
/// </summary>
public class PhaseLv2_001 : PhaseBase
{
    /// <summary>
    /// Enemy prefabs set in the Inspector; each is handed to EnemySpawner.Spawn together with the
    /// player object.
    /// </summary>
    [Header("Enemys")]
    [SerializeField]
    GameObject zakoEnemy;
    [SerializeField]
    GameObject beeamEnemy;
    [SerializeField]
    GameObject danmakuEnemy;
    [SerializeField]
    GameObject strongDanmakuEnemy;
    [SerializeField]
    GameObject curveStrongDanmakuEnemy;
    /// <summary>
    /// Must carry an EnemySpawner component, since every GetComponent&lt;EnemySpawner&gt;() call
    /// below is used without a null check.
    /// </summary>
    [Space(10)]
    public GameObject enemySpawner;

    //プレイヤー
    GameObject targetPlayer;

    //使用中のスポナー
    GameObject nowContorolSpawner;

    //プレイヤーの最大HP
    float playersMaxHealth;

    protected override void _Start()
    {
        ApplyEnvironment(new GameBase.Environments(new Color(0.17f, 0.2f, 0.2f), new Color(0.3f, 0.3f, 0.3f)), 1f);  //場所の環境を変える
        // If no active object named Player exists, Find returns null and the next line throws.
        targetPlayer = GameObject.Find("Player");
        // This is the health at phase start, not a fixed maximum; _End compares against it.
        playersMaxHealth = targetPlayer.GetComponent<Player>().health;
    }

    /// <summary>
    /// Left empty; the enemy-count check runs in LikeUpdate at one-second steps instead.
    /// </summary>
    protected override void _Update()
    {

    }

    /// <summary>
    /// フェーズメイン
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator Main()
    {
        Debug.Log("PhaseLv2_001 Start!!");

        // Nine spawners at x = 3 * i - 8, that is -8, -5, ... up to 16, half a second apart.
        for (int i = 0; i <= 8; i++)
        {
            // Each spawner is created at y = 10 and turned 180 degrees about Z; the field keeps
            // only the latest one.
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 8, 10), Quaternion.Euler(0, 0, 180));
            // The coroutine runs on the spawner's own component, so Unity stops it if that spawner
            // is destroyed or disabled, not when this phase stops.
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemy, targetPlayer));

            yield return new WaitForSeconds(0.5f);
        }

        // Started by name only after the first row exists, which also lets it be stopped by the
        // same name.
        StartCoroutine("LikeUpdate");

        yield return new WaitForSeconds(30);

        // Three spawners side by side at x = -6, 0 and 6.
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(0, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(danmakuEnemy, targetPlayer));
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));

        yield return new WaitForSeconds(22);

        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-3, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));

        yield return new WaitForSeconds(10);

        // Seven spawners at x = -6, -3, ... up to 12.
        for (int i = 0; i <= 6; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemy, targetPlayer));

            yield return new WaitForSeconds(0.5f);
        }

        yield return new WaitForSeconds(10);
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(0, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(curveStrongDanmakuEnemy, targetPlayer));

        yield return new WaitForSeconds(20);

        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(-6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));
        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(6, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(beeamEnemy, targetPlayer));

        yield return new WaitForSeconds(10);

        nowContorolSpawner = Instantiate(enemySpawner, new Vector2(0, 10), Quaternion.Euler(0, 0, 180));
        nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
        nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(curveStrongDanmakuEnemy, targetPlayer));

        yield return new WaitForSeconds(20);

        // Four spawners at x = -6, -3, 0 and 3; Main ends here while LikeUpdate keeps running.
        for (int i = 0; i <= 3; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 6, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemy, targetPlayer));

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 全滅した後に呼ばれる
    /// </summary>
    /// <returns></returns>
    IEnumerator Batunagi()
    {
        Debug.Log("Batunagi");

        // Four spawners at x = -3, 0, 3 and 6.
        for (int i = 0; i <= 3; i++)
        {
            nowContorolSpawner = Instantiate(enemySpawner, new Vector2(3 * i - 3, 10), Quaternion.Euler(0, 0, 180));
            nowContorolSpawner.GetComponent<EnemySpawner>().StartCoroutine(
            nowContorolSpawner.GetComponent<EnemySpawner>().Spawn(zakoEnemy, targetPlayer));

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Lv2_001用Update()
    /// 更新毎に実行される
    /// </summary>
    /// <returns></returns>
    IEnumerator LikeUpdate()
    {
        // Never ends on its own; while the Enemy count stays zero, a new Batunagi starts each
        // second, even while the last one is still placing spawners.
        while (true)
        {
            //敵がいない
            if (GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
            {
                StartCoroutine("Batunagi");
            }

            yield return new WaitForSeconds(1f);
        }
    }

    protected override void _End()
    {
        //敵、弾をすべて削除
        foreach (GameObject hurtTrigger in GameObject.FindGameObjectsWithTag("HurtTrigger"))
        {
            // If a tagged object has no ObjectBase, GetComponent returns null and this call
            // throws.
            hurtTrigger.GetComponent<ObjectBase>().Hurt(999f);
        }

        //HPをプレイヤーの最大HPに戻す
        targetPlayer.GetComponent<Player>().Hurt(targetPlayer.GetComponent<Player>().health - playersMaxHealth);
    }
}
