// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes by build index or name, loaded
// through EngineLoop; Application's level loading and platform values.
using System;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly int index;
        internal Scene(int index) { this.index = index; }
        public int buildIndex { get { return index; } }
        public string name { get { return index >= 0 && index < EngineLoop.Scenes.Length ? EngineLoop.Scenes[index] : ""; } }
    }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseLoaded(Scene s) { if (sceneLoaded != null) sceneLoaded(s, LoadSceneMode.Single); }
        public static Scene GetActiveScene() { return EngineLoop.ActiveScene; }
        public static void LoadScene(int sceneBuildIndex) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored here, unlike Unity, where Additive keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { EngineLoop.RequestScene(sceneBuildIndex); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // A name not in EngineLoop's scene list loads nothing and logs nothing here, where
            // Unity logs an error.
            int i = EngineLoop.SceneIndex(sceneName);
            if (i >= 0) EngineLoop.RequestScene(i);
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return EngineLoop.LoadSceneAsync(sceneBuildIndex); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            int i = EngineLoop.SceneIndex(sceneName);
            return i >= 0 ? EngineLoop.LoadSceneAsync(i) : null;
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.SceneManagement;

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8,
        Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17
    }

    public static class Application
    {
        // this stand-in plays as the Android build
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static bool isEditor { get { return false; } }
        public static bool isPlaying { get { return true; } }
        public static string version = "1.0";
        public static string identifier = "game.stand.in";
        public static string dataPath { get { return AppContext.BaseDirectory; } }
        // GAME_DATA_PATH (set by the tests) or a folder in the user's temp folder
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-stand-in");
                System.IO.Directory.CreateDirectory(p);
                return p;
            }
        }
        public static bool isQuitting { get; private set; }
        /// <summary>
        /// Unlike Unity, Quit does not end the program: it only sets isQuitting and logs.
        /// </summary>
        public static void Quit() { isQuitting = true; Debug.Log("[engine] Application.Quit"); }
        /// <summary>
        /// Only logs; Unity asks the system to open the URL.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("[engine] OpenURL " + url); }
        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManager.LoadScene(name); }
        public static AsyncOperation LoadLevelAsync(int index) { return SceneManager.LoadSceneAsync(index); }
        public static AsyncOperation LoadLevelAsync(string levelName) { return SceneManager.LoadSceneAsync(levelName); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }
}
