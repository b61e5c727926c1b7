/*
 * Runs one round of play: a start screen, timed phases, enemy waves and colour fades. Before the
 * round, Update counts how long the player stays within 2 units of the PlayerUI object, and after
 * 2 s draws both to the origin, swaps the UI and calls StartGame. StartGame and each phase end
 * call NextPhase, which resets the phase clock and starts SpawnWaves. Each wave weights the
 * Enemies entries by how close their Level is to difficulty, spends a budget on random picks and
 * places each pick by its SpawnMethod through the delayed Spawn coroutine. ChangeEnvironment sets
 * target colours that Update fades the light and background toward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class GameBase : MonoBehaviour
{
    /// <summary>
    /// A pair of target colours, light and background, that ChangeEnvironment fades to.
    /// </summary>
    public struct Environments
    {
        public Color LightColor;
        public Color BGColor;

        public Environments(Color lightColor, Color backgroundColor)
        {
            LightColor = lightColor;
            BGColor = backgroundColor;
        }
    }
    [SerializeField]
    public float GameTime; //経過時間
    [SerializeField]
    public float PhaseTime; //フェーズの残り時間
    public int difficulty = 1; //難易度、フェーズ数で自動上昇
    public float score;
    private int Phase = 1; //ゲーム進行フェーズ、一分ごとに上がる
    /// <summary>
    /// Length of each phase in seconds; NextPhase resets PhaseTime to it, and SpawnWaves spaces its
    /// waves by a sixth of it.
    /// </summary>
    private float PhaseTimer = 60f;
    [SerializeField]
    private float spawnChance = 1f;
    /// <summary>
    /// How SpawnEnemy places each member of a type: random spots inside the field, groups around a
    /// random anchor, points just outside the field either alone or in groups, or the origin.
    /// </summary>
    public enum SpawnMethod
    {
        random_apart,
        random_flock,
        offScreen_apart,
        offScreen_flock,
        center
    }
    [System.Serializable]
    public struct Enemy
    {
        public GameObject EnemyPrefab;
        public int Level;
        public SpawnMethod spawnMethod;
    }

    /// <summary>
    /// The enemy types that can spawn; Level is compared with difficulty for weighting and also
    /// sets each member's cost from the spawn budget.
    /// </summary>
    [SerializeField]
    private Enemy[] Enemies;
    /// <summary>
    /// Start replaces this with a zeroed array the size of Enemies, and SpawnWeight refills it
    /// before each wave, so values set in the inspector are not kept.
    /// </summary>
    [SerializeField]
    private int[] spawnWeight;

    /// <summary>
    /// Falls from 1 to 0 over transTime seconds, and the lerp goes from the old colours to the new
    /// ones as it falls.
    /// </summary>
    private float transEnv; //環境変化時間（1で変化開始）
    /// <summary>
    /// Seconds the current fade lasts.
    /// </summary>
    private float transTime;

    /// <summary>
    /// Colours the current fade starts from; Start sets the first pair, and each finished fade
    /// copies its target here.
    /// </summary>
    private Environments transColorF;
    private Environments transColorT;

    [SerializeField]
    private Light2D worldlight;
    [SerializeField]
    private SpriteRenderer background;

    private UI UI;
    private GameObject pl;
    private UISkills uiSkills;
    private PlayerUI plui;

    [SerializeField]
    private GameObject fmask;

    public AudioSource BGM;
    public bool startFlag;
    /// <summary>
    /// Set once the hold on the start screen completes; from then on the start sequence plays out.
    /// </summary>
    bool ssuiFlag = false;
    /// <summary>
    /// Seconds the player has held near PlayerUI, and after that the clock of the start sequence.
    /// </summary>
    float startTime;

    // Start is called before the first frame update
    void Start()
    {
        // These objects are found by name and path, so each must exist in the scene or the
        // GetComponent calls throw.
        pl = GameObject.Find("Player");
        UI = GameObject.Find("Canvas").GetComponent<UI>();
        uiSkills = GameObject.Find("Canvas/Start_Skill/Skills").GetComponent<UISkills>();
        plui = GameObject.Find("PlayerUI").GetComponent<PlayerUI>();

        spawnWeight = new int [Enemies.Length];

        transColorF = new Environments(new Color(0.45f, 0.5f, 0.5f, 1.0f), new Color(0.3f, 0.3f, 0.3f, 1.0f));

        // Each saved skill is passed to the skill panel; the save is loaded a second time below
        // for the cash figure.
        SaveManager saveManager = new SaveManager();
        foreach (SkillItem item in saveManager.Load().skillData)
        {
            uiSkills.attach(item.skillName,item.enabled,item.strengthenLevel);
        }

        UI.Cash.text = new SaveManager().Load().cash.ToString();

        // Only the start-screen group is visible until the start sequence swaps it for the in-game
        // group.
        UI.SS.alpha = 1;
        UI.InGame.alpha = 0;
        UI.InGameS.alpha = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (startFlag)
        {
            // Checked before PhaseTime is lowered, so a phase script's Update sees the time run out
            // first and ends the phase itself; without one it ends here a frame later. NextPhase
            // resets it to PhaseTimer, so it fires once per phase.
            if (PhaseTime <= 0)
            {
                OnEndPhase();
            }

            GameTime += Time.deltaTime;
            PhaseTime -= Time.deltaTime;

            // During play, PlayerUI follows the player's position.
            plui.transform.position = pl.transform.position;

            if (GameTime >= 0)
            {
                // Adding 1 before truncating rounds the display up: PhaseTime 59.3 gives 60, shown
                // as 1:00, and 5.2 gives 6, shown as 0:06 with the zero pad.
                int sec = (int)(PhaseTime + 1) % 60;
                UI.SetTimerText($"Phase {Phase} - {(int)(PhaseTime + 1) / 60}:{(sec < 10 ? $"0{sec}" : sec.ToString())}");
                // Fraction of the phase already passed: with PhaseTime 45 of 60 this is 15/60 =
                // 0.25.
                UI.SetProgBar((PhaseTimer - PhaseTime) / PhaseTimer);
                UI.scoreTex.text = $"{score}";

                if (!BGM.isPlaying)
                {
                    BGM.Play();
                }
            }

            // With time 2, transEnv drops by half of deltaTime each frame, so the fade lasts about
            // 2 s, and the lerp weight 1 - transEnv rises from 0 toward 1.
            if (transEnv > 0)
            {
                worldlight.color = Color.Lerp(transColorF.LightColor, transColorT.LightColor, 1f - transEnv);
                background.color = Color.Lerp(transColorF.BGColor, transColorT.BGColor, 1f - transEnv);
                transEnv -= Time.deltaTime / transTime;
                if (transEnv <= 0)
                {
                    transColorF = transColorT;
                }
            }
        }
        else
        {
            // Distance in the x-y plane between PlayerUI and the player; z is ignored.
            var b = plui.transform.position - pl.transform.position;
            var len = System.Math.Sqrt(System.Math.Pow(b.x, 2) + System.Math.Pow(b.y, 2));

            if (!ssuiFlag)
            {
                // Staying within 2 units adds up time, and stepping away resets it to zero.
                if (len <= 2)
                {
                    startTime += Time.deltaTime;
                }
                else
                {
                    startTime = 0;
                }

                // The meter fills over 2 s: after 1 s of holding it shows 180°.
                plui.cycleMeter.endAngleDeg = (startTime / 2) * 360;
                if (startTime >= 2)
                {
                    ssuiFlag = true;
                    Instantiate(fmask);
                }
            }

            if (ssuiFlag)
            {
                // Each frame PlayerUI covers a 4·deltaTime share of its remaining way to the
                // origin, and the player is placed one such step closer to the origin than
                // PlayerUI's new position.
                plui.transform.position = Vector3.Lerp(plui.transform.position, new Vector3(0, 0), 4 * Time.deltaTime);
                pl.transform.position = Vector3.Lerp(plui.transform.position, new Vector3(0, 0), 4 * Time.deltaTime);

                // startTime keeps counting from about 2 s: the screens swap at 2.5 s and StartGame
                // runs at 3 s, only once, because startFlag then keeps Update out of this branch.
                startTime += Time.deltaTime;
                if (startTime >= 2.5)
                {
                    UI.SS.alpha = 0;
                    UI.InGame.alpha = 1;
                }

                if (startTime >= 3)
                {
                    StartGame();
                }
            }
        }
       
    }

    /// <summary>
    /// Starts the first phase and its spawning, then has the player apply its skills.
    /// </summary>
    public void StartGame()
    {
        startFlag = true;
        NextPhase();
        pl.GetComponent<PlayerController>().SetSkills();
    }

    /// <summary>
    /// Starts a fade to env over time seconds. If called during a fade, the new one still starts
    /// from transColorF, the colours from before the unfinished fade.
    /// </summary>
    public void ChangeEnvironment(Environments env, float time = 1f)
    {
        transEnv = 1f;
        transTime = time;
        transColorT = env;
    }

    //1フェーズ終了
    public void OnEndPhase()
    {
        // At phase 10, OnEndGame runs first; the increment and the next phase follow either way.
        if (Phase == 10)
        {
            OnEndGame();
        }

        // Phase and difficulty both start at 1 and rise together here, so they stay equal.
        Phase++;
        NextPhase();

        difficulty++;
    }

    //ゲーム終了
    private void OnEndGame()
    {

    }

    /// <summary>
    /// Resets the phase clock and starts that phase's waves.
    /// </summary>
    private void NextPhase()
    {
        PhaseTime = PhaseTimer;
        StartCoroutine(SpawnWaves());
    }

    /// <summary>
    /// With a 60 s phase, waves come at 4, 14, 24, 34 and 44 s into the phase, and the coroutine
    /// ends at 54 s.
    /// </summary>
    IEnumerator SpawnWaves()
    {
        yield return new WaitForSeconds(4);
        for (int i = 0; i < 5; i++)
        {
            SpawnEnemy();
            yield return new WaitForSeconds(PhaseTimer / 6);
        }
    }

    //重み更新
    private void SpawnWeight()
    {
        // falloff is (5·level gap)²: a gap of 0 gives weight 125, 1 gives 100, 2 gives 25, and 3
        // or more gives 0, so only types within two levels of difficulty can be drawn.
        for (int i = 0; i < Enemies.Length; i++)
        {
            var falloff = Mathf.Abs((int)(System.Math.Pow((Enemies[i].Level - difficulty) * 5, 2)));
            spawnWeight[i] = falloff < 125 ? 125 - falloff : 0;
        }
    }

    //湧く
    private void SpawnEnemy()
    {
        Vector3 random()
        {
            return new Vector3(Random.Range(-19.25f, 19.25f), Random.Range(-12f, 12f), 0f);
        }

        Vector3 random_flock()
        {
            return new Vector3(Utility.NormalRand(3f, 5f), Utility.NormalRand(3f, 5f));
        }

        SpawnWeight();
        // The budget at difficulty 1 is 15. Each pick costs (Level + 3) / 2 in integer division,
        // so 2 for Level 1 and 3 for Level 3; Level 1 picks alone make 8 members.
        var num = 10 + (5 * difficulty);
        int[] members = new int[Enemies.Length];
        // Picks are drawn by index from spawnWeight until the budget reaches zero or below.
        while (num > 0)
        {
            var r = Utility.RandomIndex(spawnWeight);

            members[r]++;
            num -= (Enemies[r].Level + 3) / 2;
        }

        for (int j = 0; j < members.Length; j++)
        {
            if (members[j] != 0)
            {
                Debug.Log($"members{j}: {members[j]}");

                // mem -1 means no anchor yet; random_flock starts a new anchor every 6 members,
                // and offScreen_flock every 5.
                Vector3 stand = new Vector3(0, 0, 0);
                int mem = -1;
                for (int i = 0; i < members[j]; i++)
                {
                    Vector3 pos = new Vector3(0, 0, 0);
                    switch (Enemies[j].spawnMethod)
                    {
                        case SpawnMethod.random_apart:
                            pos = random();
                            break;
                        case SpawnMethod.random_flock:
                            if (mem == -1 || mem == 6)
                            {
                                stand = random();
                                mem = 0;
                            }
                            pos = stand + random_flock();
                            mem++;
                            break;
                        case SpawnMethod.offScreen_apart:
                            // Offscreen points lie just outside the random() rectangle of ±19.25
                            // by ±12: on the top or bottom at y ±13, or on the left or right at x
                            // ±20.25, chosen by coin flips.
                            pos = Utility.boolRand() ?
                                new Vector3(Random.Range(-19.25f, 19.25f), Utility.boolRand() ? 13f : -13f) :
                                new Vector3(Utility.boolRand() ? 20.25f : -20.25f, Random.Range(-12f, 12f));
                            break;
                        case SpawnMethod.offScreen_flock:
                            if (mem == -1 || mem == 5)
                            {
                                stand = Utility.boolRand() ?
                                new Vector3(Random.Range(-19.25f, 19.25f), Utility.boolRand() ? 13f : -13f) :
                                new Vector3(Utility.boolRand() ? 20.25f : -20.25f, Random.Range(-12f, 12f));
                                mem = 0;
                            }
                            pos = stand + random_flock();
                            mem++;
                            break;
                        // center leaves pos at the origin.
                        case SpawnMethod.center:
                            break;
                    }
                    Debug.Log($"Instantiate: {Enemies[j].Level} - {i}");
                    // Each member appears after its own random delay of 0 to 1 s, so the wave is
                    // staggered.
                    StartCoroutine(Spawn(Random.Range(0f, 1f), j, pos));
                }
            }
        }

        
    }

    /// <summary>
    /// The prefab must carry TestEnemy, whose targetPlayer is set to the player found in Start.
    /// </summary>
    IEnumerator Spawn(float delay, int i, Vector3 pos)
    {
        yield return new WaitForSeconds(delay);
        Instantiate(Enemies[i].EnemyPrefab, pos, Quaternion.Euler(0, 0, 0)).GetComponent<TestEnemy>().targetPlayer = pl;
    }
}
