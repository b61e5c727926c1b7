using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static: the tests run one at a time, each in a world of its own.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds a test's world through the example's scenes, with a save of its own.</summary>
static class World
{
    /// <summary>The menu's first save: NormalDash and ShotSteaightBullet enabled, levels 0.</summary>
    public static SaveData FirstSave(float cash) =>
        new SaveData(cash, Enumerable.Range(1, 8).Select(k => new SkillItem((SkillFactory.SkillKind)k, k == 1 || k == 4 ? 1 : 0, 0)).ToArray());

    public static void Open(string scene, string stage = null, float cash = 0)
    {
        Engine.Reset();
        // The factory's levels are static, so each world starts them afresh from its save, as a new run does.
        ((System.Collections.IDictionary)typeof(SkillFactory).GetField("skills", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Screen.width = 1920;
        Screen.height = 1080;
        UnityEngine.Random.InitState(7);
        Scenes.Register(stage);
        if (scene == "Game") new SaveManager().Save(FirstSave(cash));
        SceneManager.LoadScene(scene);
        Engine.Frame();
        Engine.Frame();
    }

    public static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

    public static GameObject Player => GameObject.Find("Player");

    public static GameObject Spawn(string prefab, float x, float y, float angle = 0) =>
        UnityEngine.Object.Instantiate(Scenes.Prefabs[prefab], new Vector3(x, y), Quaternion.Euler(0, 0, angle));

    /// <summary>An enemy aimed at the player, as GameBase and the spawners make them.</summary>
    public static TestEnemy Enemy(string prefab, float x, float y, float angle = 0)
    {
        TestEnemy enemy = Spawn(prefab, x, y, angle).GetComponent<TestEnemy>();
        enemy.targetPlayer = Player;
        return enemy;
    }

    public static int Count(string name) => GameObject.FindGameObjectsWithTag("Untagged").Count(g => g.name == name);

    public static void MouseAt(float x, float y) => Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y));

    /// <summary>What Debug.Log printed while the action ran.</summary>
    public static string[] Logged(Action action)
    {
        TextWriter before = Console.Out;
        var log = new StringWriter();
        Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(before);
        }
        return log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
    }
}
