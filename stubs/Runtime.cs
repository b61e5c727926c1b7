// Stand-in for UnityEngine's runtime services (Time, Screen, Input, Debug, Gizmos, Application,
// JsonUtility, SceneManager and the script attributes), written for this project; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => 1 / 60f;
        public static float time { get; internal set; }
    }

    /// <summary>The window size in pixels; the host sets it.</summary>
    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
    }

    public enum KeyCode
    {
        None, Space, LeftShift, W, A, S, D, Alpha1, Alpha2, Alpha3
    }

    /// <summary>The host presses and holds keys, clicks, and moves the mouse (Engine.Hold, Press, Click).</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static bool mouseDown;

        public static Vector3 mousePosition;

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            mouseDown = false;
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseDown;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Draws nothing: there is no editor view.</summary>
    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }

    public static class Application
    {
        /// <summary>A real folder: PERSISTENT_DATA_PATH if set, else ~/.local/share/unity3d/DefaultCompany/Game; the host can point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(path);
                return path;
            }
            set => path = value;
        }

        static string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity3d", "DefaultCompany", "Game");
    }

    /// <summary>Public fields only, enums as numbers; objects come back without their constructors being run.</summary>
    public static class JsonUtility
    {
        class Fields : DefaultContractResolver
        {
            protected override JsonObjectContract CreateObjectContract(Type objectType)
            {
                JsonObjectContract contract = base.CreateObjectContract(objectType);
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
                return contract;
            }
        }

        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new Fields() };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, settings);
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json, settings);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame: the scene's objects go, but those kept by DontDestroyOnLoad, and the registered scene is built.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
