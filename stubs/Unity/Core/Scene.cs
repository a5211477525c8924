// Stand-in for Unity's UnityEngine.SceneManagement (SceneManager, Scene): a scene is the view
// src/Scenes/<name>.json; loading one destroys every root object not kept by DontDestroyOnLoad and builds it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string sceneName;
        public string name => sceneName;
    }

    public static class SceneManager
    {
        static string active;
        static readonly List<(AsyncOperation op, string name)> pending = new List<(AsyncOperation, string)>();

        public static Scene GetActiveScene() => new Scene { sceneName = active };

        // Like Unity, the load happens at the end of the current frame.
        public static void LoadScene(string sceneName) => pending.Add((new AsyncOperation { progressValue = 0.9f }, sceneName));
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            pending.Add((op, sceneName));
            return op;
        }

        // Called by the frame at its end: loading goes 0.05 a frame (0.3 s of frames) up to 0.9; it holds
        // there while allowSceneActivation is false; then the scene is built and the operation is done.
        internal static void Pump()
        {
            foreach (var p in pending.ToArray())
            {
                if (p.op.progressValue < 0.9f) { p.op.progressValue = Math.Min(0.9f, p.op.progressValue + 0.05f); continue; }
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                Load(p.name);
                p.op.Finish();
            }
        }

        internal static void Load(string sceneName)
        {
            foreach (var root in Engine.roots.ToArray())
                if (!root.keep && !root.destroyed) Engine.DestroyNow(root);
            active = sceneName;
            Views.BuildScene(sceneName);
        }
    }
}
