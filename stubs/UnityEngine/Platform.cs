// Stand-in for the Unity engine: Application, scene loading, Resources, PlayerPrefs, Screen, SystemInfo.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { Android, IPhonePlayer }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public class AsyncOperation : YieldInstruction
    {
        string scene;
        int steps;
        public bool isDone, allowSceneActivation = true;
        public float progress;
        internal AsyncOperation(string scene) { this.scene = scene; }

        // Loads in a few frames up to 0.9; activation creates the scene.
        internal void Tick()
        {
            if (steps < 9) progress = ++steps / 10f;
            else if (allowSceneActivation)
            {
                Engine.ops.Remove(this);
                Engine.BuildScene(scene);
                progress = 1;
                isDone = true;
            }
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return Host.platform; } }
        public static string dataPath { get { return Directory.GetCurrentDirectory(); } }
        public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
        {
            var op = new AsyncOperation(levelName);
            Engine.ops.Add(op);
            return op;
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Engine.Load(path, null); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.Load(path, systemTypeInstance); }
        /// <summary>
        /// The operation is finished as soon as it is returned, and no assets are unloaded.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(null) { isDone = true, progress = 1 }; }
    }

    // Kept as "key=value" lines in Host.prefsPath.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static Dictionary<string, int> Values()
        {
            if (values == null)
                values = File.Exists(Host.prefsPath)
                    ? File.ReadAllLines(Host.prefsPath).Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.LastIndexOf('=')), l => int.Parse(l.Substring(l.LastIndexOf('=') + 1)))
                    : new Dictionary<string, int>();
            return values;
        }
        public static int GetInt(string key) { int v; return Values().TryGetValue(key, out v) ? v : 0; }
        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        /// <summary>
        /// Each SetInt rewrites the file at once. Unity keeps changes in memory until Save is
        /// called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values()[key] = value; Save(); }
        public static void Save() { File.WriteAllLines(Host.prefsPath, Values().Select(kv => kv.Key + "=" + kv.Value)); }
    }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 1334 by 750 here. Unity reports the real screen or window size.
        /// </summary>
        public static int width { get { return 1334; } }
        public static int height { get { return 750; } }
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : "";
                return id != "" ? id : Environment.MachineName;
            }
        }
        public static string deviceName { get { return Environment.MachineName; } }
    }
}
