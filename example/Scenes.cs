using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

/// <summary>
/// Builds the "Menu" and "Game" scenes and their prefabs in code, holding what Unity's scene files
/// would; art is left blank.
/// </summary>
public static class Scenes
{
    public static readonly string[] Stages =
    {
        "PhaseLv1_001", "PhaseLv2_001", "MiddleBossPhase001", "DEMO", "BossEnemy", "BossEnemy2",
        "TestEnemyGenerator", "FpsAverageFInder", "LineBuilder"
    };

    public static readonly string[] Attacks =
    {
        "BodyAttack", "NotGasterBraster", "SteaightBulletAttack", "StorongSteaightBulletAttack", "Danmaku",
        "StrongDanmaku", "CurveStrongDanmaku", "SpecialDashEnemy"
    };

    /// <summary>The prefabs of the scene last built, by name.</summary>
    public static Dictionary<string, GameObject> Prefabs { get; private set; }

    /// <summary>Registers both scenes; a stage adds one more object to "Game" carrying that script.</summary>
    public static void Register(string stage = null)
    {
        Engine.RegisterScene("Menu", BuildMenu);
        Engine.RegisterScene("Game", () => BuildGame(stage));
    }

    static T With<T>(this GameObject g, params object[] fields) where T : Component
    {
        var c = g.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(c, (string)fields[i], fields[i + 1]);
        return c;
    }

    static GameObject Child(GameObject parent, string name, float x = 0, float y = 0)
    {
        var g = new GameObject(name);
        g.transform.parent = parent.transform;
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }

    static void MakeCamera()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.With<Camera>("orthographicSize", 13.5f);
        camera.With<AspectKeeper>("aspectVec", new Vector2(16, 9));
    }

    static void BuildMenu()
    {
        MakeCamera();
        var fade = Engine.Prefab("Fade");
        fade.AddComponent<FadeManager>();
        Child(fade, "Image").AddComponent<Image>();
        new GameObject("MenuScene").With<MenuScene>("fade", fade, "scene", "Game");
    }

    static void BuildPrefabs()
    {
        var p = Prefabs = new Dictionary<string, GameObject>();
        var enemyColor = new Color32(255, 80, 80, 255);
        var playerColor = new Color32(80, 200, 255, 255);

        p["Particle"] = Engine.Prefab("Particle");
        p["Particle"].AddComponent<SpriteRenderer>();
        p["FMask"] = Engine.Prefab("FMask");
        p["FMask"].AddComponent<SpriteRenderer>();

        foreach (string name in new[] { "NormalBullet", "ElongatedBullet" })
        {
            p[name] = Engine.Prefab(name);
            p[name].AddComponent<SpriteRenderer>();
            p[name].With<NormalBullet>("enemyColor", enemyColor, "playerColor", playerColor);
        }
        p["NormalBullet"].With<CircleCollider2D>("radius", 0.2f);
        p["ElongatedBullet"].With<BoxCollider2D>("size", new Vector2(0.2f, 0.8f));
        p["MusicNotesBullet"] = Engine.Prefab("MusicNotesBullet");
        p["MusicNotesBullet"].AddComponent<SpriteRenderer>();
        p["MusicNotesBullet"].With<CircleCollider2D>("radius", 0.3f);
        p["MusicNotesBullet"].With<MusicNotesBullet>("enemyColor", enemyColor, "playerColor", playerColor);

        p["TrackingBullet"] = Engine.Prefab("TrackingBullet");
        p["TrackingBullet"].AddComponent<SpriteRenderer>();
        p["TrackingBullet"].With<CircleCollider2D>("radius", 0.2f);
        p["TrackingBullet"].With<TrackingBulletCon>("enemyColor", enemyColor, "playerColor", playerColor);

        p["NotGasterBraster"] = Engine.Prefab("NotGasterBraster");
        p["NotGasterBraster"].AddComponent<LineRenderer>();
        // The beam's collider is 100 long along its up, so it is offset to lie wholly in front of the firer.
        p["NotGasterBraster"].With<BoxCollider2D>("enabled", false, "offset", new Vector2(0, 50));
        p["NotGasterBraster"].With<NotGasterBraster>("enemyColor", enemyColor, "playerColor", playerColor, "damage", 0.1f, "bold", 2f);

        var line = p["NormalDamageLine"] = Engine.Prefab("NormalDamageLine");
        Child(line, "LineL").AddComponent<SpriteRenderer>();
        Child(line, "LineR").AddComponent<SpriteRenderer>();
        line.With<NormalDamageLine>("enemyColor", enemyColor, "playerColor", playerColor,
            "lineLCollider", line.AddComponent<BoxCollider2D>(), "lineRCollider", line.AddComponent<BoxCollider2D>());

        // The blade's fan covers the sweep of the first two slashes, the circle the third.
        var sword = p["Sword"] = Engine.Prefab("Sword");
        var blade = Child(sword, "Blade");
        blade.With<PolygonCollider2D>("enabled", false, "points", new[] { new Vector2(0, 0), new Vector2(2, 2.5f), new Vector2(0, 3.2f), new Vector2(-2, 2.5f) });
        blade.With<CircleCollider2D>("enabled", false, "radius", 3f);
        blade.With<SwordAttack>("swordTrail", blade.AddComponent<TrailRenderer>(), "targetType", "Enemy",
            "firstSlash", blade.AddComponent<AudioSource>(), "rotalySlash", blade.AddComponent<AudioSource>(),
            "swordSprite", Child(blade, "SwordSprite"));

        p["EnemySpawner"] = Engine.Prefab("EnemySpawner");
        p["EnemySpawner"].With<EnemySpawner>("particle", p["Particle"]);

        foreach (string attack in Attacks)
        {
            var enemy = p[attack + "Enemy"] = Engine.Prefab(attack + "Enemy");
            enemy.tag = "Enemy";
            enemy.AddComponent<SpriteRenderer>();
            bool ranged = attack == "NotGasterBraster" || attack == "SteaightBulletAttack";
            enemy.With<TestEnemy>("attackMode", attack, "movespeed", 3f, "moveType", ranged ? "KeepDistanceMove" : "ZakoTekiMove",
                "atackStartRadius", ranged ? 6f : 3f, "notGasterBraster", p["NotGasterBraster"], "trailRenderer", enemy.AddComponent<TrailRenderer>(),
                "normalBulletPrefab", p["NormalBullet"], "attackAudio", enemy.AddComponent<AudioSource>());
            var hurt = Child(enemy, "HurtTrigger");
            hurt.tag = "HurtTrigger";
            hurt.With<CircleCollider2D>("radius", 0.5f);
            var crack = Child(hurt, "Crack");
            crack.AddComponent<SpriteRenderer>();
            hurt.With<ObjectBase>("health", 3f, "crackObject", crack, "deathParticle", p["Particle"], "damageAudio", hurt.AddComponent<AudioSource>(),
                "crack0", new Sprite(), "crack1", new Sprite(), "crack2", new Sprite(), "crack3", new Sprite());
        }
    }

    static void BuildGame(string stage)
    {
        BuildPrefabs();
        var p = Prefabs;
        MakeCamera();

        var light = new GameObject("WorldLight").AddComponent<Light2D>();
        var background = new GameObject("Background").AddComponent<SpriteRenderer>();
        var controller = new GameObject("GameController");
        var enemies = new GameBase.Enemy[]
        {
            new GameBase.Enemy { EnemyPrefab = p["BodyAttackEnemy"], Level = 1, spawnMethod = GameBase.SpawnMethod.random_apart },
            new GameBase.Enemy { EnemyPrefab = p["SteaightBulletAttackEnemy"], Level = 1, spawnMethod = GameBase.SpawnMethod.random_flock },
            new GameBase.Enemy { EnemyPrefab = p["NotGasterBrasterEnemy"], Level = 2, spawnMethod = GameBase.SpawnMethod.offScreen_apart },
            new GameBase.Enemy { EnemyPrefab = p["DanmakuEnemy"], Level = 2, spawnMethod = GameBase.SpawnMethod.offScreen_flock },
            new GameBase.Enemy { EnemyPrefab = p["StorongSteaightBulletAttackEnemy"], Level = 2, spawnMethod = GameBase.SpawnMethod.random_apart },
            new GameBase.Enemy { EnemyPrefab = p["StrongDanmakuEnemy"], Level = 3, spawnMethod = GameBase.SpawnMethod.center },
            new GameBase.Enemy { EnemyPrefab = p["CurveStrongDanmakuEnemy"], Level = 3, spawnMethod = GameBase.SpawnMethod.random_apart },
            new GameBase.Enemy { EnemyPrefab = p["SpecialDashEnemyEnemy"], Level = 3, spawnMethod = GameBase.SpawnMethod.random_flock },
        };
        controller.With<GameBase>("Enemies", enemies, "PhaseTime", 60f, "worldlight", light, "background", background,
            "fmask", p["FMask"], "BGM", controller.AddComponent<AudioSource>());

        var player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<SpriteRenderer>();
        player.With<CircleCollider2D>("radius", 0.5f);
        player.With<Player>("health", 10f);
        player.With<PlayerController>("swordPrefab", p["Sword"], "normalBulletPrefab", p["NormalBullet"],
            "trackingBulletPrefab", p["TrackingBullet"], "notGasterBrasterPrefab", p["NotGasterBraster"]);
        new GameObject("MouseObject");

        var playerUI = new GameObject("PlayerUI");
        playerUI.transform.position = new Vector3(0, 5);
        var meter = Child(playerUI, "CycleMeter");
        meter.AddComponent<SpriteRenderer>();
        playerUI.With<PlayerUI>("cycleMeter", meter.AddComponent<ArcBuilder>());

        var canvas = new GameObject("Canvas");
        TextMeshProUGUI Text(string name) => Child(canvas, name).AddComponent<TextMeshProUGUI>();
        CanvasGroup Group(string name) => Child(canvas, name).AddComponent<CanvasGroup>();
        var area = Child(canvas, "ProgFArea").With<RectTransform>("rect", new Rect(0, 0, 400, 20));
        canvas.With<UI>("Timer", Text("Timer"), "Cash", Text("Cash"), "scoreTex", Text("Score"), "resultScoreTex", Text("ResultScore"),
            "ProgFArea", area, "ProgFill", Child(area.gameObject, "ProgFill").AddComponent<RectTransform>(),
            "SS", Group("SS"), "InGame", Group("InGame"), "InGameS", Group("InGameS"));

        // The shop items stand in a row below the player's start, far enough apart that one is
        // reached at a time.
        var skills = Child(Child(canvas, "Start_Skill"), "Skills");
        var items = new List<object>();
        string[] fields = { "NormalDash", "BombDash", "ShotTrackingBullet", "ShotStreaightBullet", "ShotMagicBullet", "ShotFanBullet", "NotGasterBraster", "DualNotGasterBraster" };
        for (int i = 0; i < 8; i++)
        {
            var kind = (SkillFactory.SkillKind)(i + 1);
            var item = Child(skills, kind.ToString(), -15.75f + 4.5f * i, -6);
            item.AddComponent<Image>();
            for (int c = 0; c <= 5; c++)
            {
                var mark = Child(item, c.ToString());
                mark.SetActive(false);
                if (c == 2) mark.AddComponent<TextMeshProUGUI>();
            }
            items.Add(fields[i]);
            items.Add(item.With<UISkillItem>("skill", kind, "price", 100f * (i + 1), "failedSound", item.AddComponent<AudioSource>()));
        }
        skills.With<UISkills>(items.ToArray());

        var walls = new GameObject("Walls");
        const float bold = 1;
        GameObject Wall(string name, float x, float y, float width, float height)
        {
            var wall = Child(walls, name, x, y);
            wall.AddComponent<Rigidbody2D>();
            var body = Child(wall, "Body");
            body.transform.localScale = new Vector3(width, height, 1);
            body.AddComponent<SpriteRenderer>();
            body.AddComponent<BoxCollider2D>();
            return wall;
        }
        walls.With<WallSizeController>("bold", bold, "walls", new[]
        {
            Wall("WallTop", 0, 12.25f, 39.9f - bold, bold), Wall("WallRight", 19.95f, 0, bold, 24.5f + bold),
            Wall("WallBottom", 0, -12.25f, 39.9f - bold, bold), Wall("WallLeft", -19.95f, 0, bold, 24.5f + bold)
        });

        if (stage != null) AddStage(new GameObject(stage), player);
    }

    static void AddStage(GameObject stage, GameObject player)
    {
        var p = Prefabs;
        object[] fields = stage.name switch
        {
            "PhaseLv1_001" => new object[] { "zakoEnemyPrefab", p["BodyAttackEnemy"], "beeamEnemyPrefab", p["NotGasterBrasterEnemy"],
                "danmakuEnemyPrefab", p["DanmakuEnemy"], "strongStreightEnemyPrefab", p["StorongSteaightBulletAttackEnemy"], "enemySpawner", p["EnemySpawner"] },
            "PhaseLv2_001" => new object[] { "zakoEnemy", p["BodyAttackEnemy"], "beeamEnemy", p["NotGasterBrasterEnemy"], "danmakuEnemy", p["DanmakuEnemy"],
                "strongDanmakuEnemy", p["StrongDanmakuEnemy"], "curveStrongDanmakuEnemy", p["CurveStrongDanmakuEnemy"], "enemySpawner", p["EnemySpawner"] },
            "MiddleBossPhase001" => new object[] { "normalBulletPrefab", p["NormalBullet"], "musicNotesBullet", p["MusicNotesBullet"],
                "elongatedBullet", p["ElongatedBullet"], "targetPlayer", player, "attackAudio", stage.AddComponent<AudioSource>() },
            "BossEnemy" => new object[] { "normalBullet", p["NormalBullet"], "musicNotesBullet", p["MusicNotesBullet"], "elongatedBullet", p["ElongatedBullet"] },
            "BossEnemy2" => new object[] { "normalDamageLineObject", p["NormalDamageLine"], "notGasterBraster", p["NotGasterBraster"] },
            "TestEnemyGenerator" => new object[] { "TestEnemyPrefab", p["BodyAttackEnemy"], "Player", player, "geneinterval", 3f },
            "LineBuilder" => new object[] { "from", new Vector2(-5, 0), "to", new Vector2(5, 0) },
            _ => new object[0]
        };
        if (stage.name == "TestEnemyGenerator") stage.transform.position = new Vector3(0, 8);
        if (stage.name == "LineBuilder") stage.AddComponent<SpriteRenderer>();
        Type type = typeof(GameBase).Assembly.GetType(stage.name) ?? throw new ArgumentException("no stage " + stage.name);
        var component = stage.AddComponent(type);
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(component, (string)fields[i], fields[i + 1]);
    }
}
