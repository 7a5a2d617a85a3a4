// Stand-in for Unity's runtime services: Time, Input, PlayerPrefs, Application, Debug, Resources, Screen.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1;

        public static float deltaTime => 0.02f * timeScale;
    }

    public enum KeyCode
    {
        A,
        D,
        Escape,
        LeftShift,
        LeftArrow,
        RightArrow
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static HashSet<KeyCode> nextDown = new HashSet<KeyCode>(), nextUp = new HashSet<KeyCode>();

        /// <summary>
        /// The device tilt; the host sets it.
        /// </summary>
        public static Vector3 acceleration;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);

        /// <summary>
        /// The host's: GetKeyDown is true in the next frame.
        /// </summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            nextDown.Add(key);
        }

        /// <summary>
        /// The host's: GetKeyUp is true in the next frame.
        /// </summary>
        public static void Release(KeyCode key)
        {
            held.Remove(key);
            nextUp.Add(key);
        }

        internal static void NextFrame()
        {
            (down, nextDown) = (nextDown, down);
            (up, nextUp) = (nextUp, up);
            nextDown.Clear();
            nextUp.Clear();
        }

        internal static void Clear()
        {
            foreach (var set in new[] { held, down, up, nextDown, nextUp })
                set.Clear();
            acceleration = Vector3.zero;
        }
    }

    /// <summary>
    /// Ints kept in a plain file in the working directory, one "key=value" a line.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// The host's: the file's name.
        /// </summary>
        public const string File = "PlayerPrefs.txt";
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out int v) ? v : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            System.IO.File.WriteAllLines(File, values.Select(p => p.Key + "=" + p.Value));
        }

        internal static void Read()
        {
            values.Clear();
            if (!System.IO.File.Exists(File))
                return;
            foreach (string[] kv in System.IO.File.ReadAllLines(File).Select(l => l.Split('=')))
                values[kv[0]] = int.Parse(kv[1]);
        }
    }

    public class AsyncOperation
    {
        internal string sceneName;

        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadLevel(string name) => Engine.pendingScene = name;

        /// <summary>
        /// progress rises a quarter a frame; the scene loads at the end of the frame it reaches 1.
        /// </summary>
        public static AsyncOperation LoadLevelAsync(string name) => Engine.loading = new AsyncOperation { sceneName = name };

        public static void Quit() => Engine.quit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>
    /// Resources/NAME.asset beside the program names the ScriptableObject class it holds.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (loaded.TryGetValue(path, out Object o))
                return o;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".asset");
            if (!System.IO.File.Exists(file))
                return null;
            string type = System.IO.File.ReadAllText(file).Trim();
            Type t = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(x => x != null);
            return loaded[path] = (Object)Activator.CreateInstance(t);
        }
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 480;
    }
}
