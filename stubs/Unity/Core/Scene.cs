// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): a scene is the view
// src/Scenes/<name>.json; loading one destroys every root object not kept by DontDestroyOnLoad and builds it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName;
        public string path => "Assets/Scenes/" + sceneName + ".unity";
        public int buildIndex => Array.IndexOf(SceneManager.buildScenes, sceneName);
        public bool isLoaded => sceneName != null;
        public bool IsValid() => sceneName != null;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects() => Engine.roots.Where(g => !g.destroyed && !g.keep).ToArray();
        public static bool operator ==(Scene a, Scene b) => a.sceneName == b.sceneName;
        public static bool operator !=(Scene a, Scene b) => a.sceneName != b.sceneName;
        public override bool Equals(object o) => o is Scene s && s.sceneName == sceneName;
        public override int GetHashCode() => sceneName?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static readonly string[] buildScenes = { "Scene_Login", "Scene_Home", "Scene_Fight" };
        static string active;
        static readonly List<(AsyncOperation op, string name)> pending = new List<(AsyncOperation, string)>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        public static int sceneCount => 1;
        public static int sceneCountInBuildSettings => buildScenes.Length;

        public static Scene GetActiveScene() => new Scene { sceneName = active };
        public static Scene GetSceneByName(string name) => name == active ? GetActiveScene() : default;

        // Like Unity, the load happens at the end of the current frame.
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(buildScenes[sceneBuildIndex]);
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.progressValue = 0.9f;
            pending.Add((op, sceneName));
        }
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(buildScenes[sceneBuildIndex]);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            pending.Add((op, sceneName));
            return op;
        }

        // Called by the frame at its end: loading goes 0.3 a frame up to 0.9; it holds there while
        // allowSceneActivation is false; then the scene is built and the operation is done.
        internal static void Pump()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op.progressValue < 0.9f) { p.op.progressValue = Math.Min(0.9f, p.op.progressValue + 0.3f); continue; }
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.name);
                p.op.Finish();
            }
        }

        internal static void Load(string sceneName)
        {
            var old = GetActiveScene();
            foreach (var root in Engine.roots.ToArray())
                if (!root.keep && !root.destroyed) Engine.DestroyNow(root);
            if (old.isLoaded) sceneUnloaded?.Invoke(old);
            active = sceneName;
            Time.levelLoadD = Time.timeD;
            Views.BuildScene(sceneName);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            activeSceneChanged?.Invoke(old, GetActiveScene());
        }
    }
}
