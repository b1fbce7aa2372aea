// Stands in for UnityEngine.Application (scene loading, quit, platform, paths), Screen, Debug and WWW.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        // Build order of the game's scenes (the SCENE enum).
        internal static readonly string[] sceneNames = { "scene_title", "scene_chago", "scene_dalligo", "scene_dalligo_maximum", "scene_mandlgo" };

        static string pendingLevel;

        public static string loadedLevelName { get; private set; } = "scene_title";

        public static int targetFrameRate { get; set; } = -1;

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/', '\\').Replace('\\', '/'); }
        }

        // The folder named by UNITY_PERSISTENT_DATA_PATH, else a folder under the user's local application data.
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Dalligo");
                return path.Replace('\\', '/').TrimEnd('/');
            }
        }

        // Loads at the end of the current frame, as Unity does (so a coroutine that calls it finishes its step);
        // called by the host between frames, it loads at once.
        public static void LoadLevel(string name)
        {
            if (Engine.inFrame) pendingLevel = name;
            else Load(name);
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(sceneNames[index]);
        }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }

        internal static void RunPendingLoad()
        {
            if (pendingLevel == null) return;
            string name = pendingLevel;
            pendingLevel = null;
            Load(name);
        }

        // Destroys every root not kept by DontDestroyOnLoad, lets the host build the new scene, then tells the kept objects.
        static void Load(string name)
        {
            foreach (GameObject go in Engine.objects.ToArray())
                if (!go.destroyed && (object)go.transform.parentRaw == null && !go.template && !go.dontDestroyOnLoad)
                    Engine.DestroyNow(go);
            Engine.pendingDestroys.RemoveAll(p => p.Key == null);
            loadedLevelName = name;
            int index = Array.IndexOf(sceneNames, name);
            if (EngineHost.SceneHook != null) EngineHost.SceneHook(name);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.destroyed || !go.transform.root.gameObject.dontDestroyOnLoad || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if ((object)mb != null && !mb.destroyed) Engine.SendLifecycle(mb, "OnLevelWasLoaded", index);
                }
            }
        }

        internal static void ResetState()
        {
            pendingLevel = null;
            loadedLevelName = sceneNames[0];
            targetFrameRate = -1;
        }
    }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    // Log messages are dropped (there is no console to show them).
    public static class Debug
    {
        public static void Log(object message) { }
    }

    // Holder: nothing is downloaded; yielding it waits one frame.
    public class WWW
    {
        public WWW(string url) { }
    }
}
