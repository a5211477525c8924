// The engine side of Play (Unity's player): starts the game at Scene_Login and runs frames of 1/60 s,
// feeding one frame of input for a tap, a click, the back key or a focus change. Log lines come out of Log.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        // Each Debug.Log line, already prefixed with the clock, e.g. "[12.34] text".
        public static event Action<string> Log;

        internal static void Emit(string line)
        {
            if (Log != null) Log(line); else Console.WriteLine(line);
        }

        public static void Start(string dataDir, int seed)
        {
            Directory.CreateDirectory(dataDir);
            Application.persistentDataPath = dataDir;
            Random.InitState(seed);
            SceneManager.Load("Scene_Login");
        }

        public static void Wait(float seconds)
        {
            int frames = (int)Math.Round(seconds * 60);
            for (int i = 0; i < frames; i++) Engine.Frame();
        }

        static Vector2 Centre => new Vector2(Screen.width / 2f, Screen.height / 2f);

        // A finger touches the play field for one frame.
        public static void Tap()
        {
            Input.Tap(Centre);
            Engine.Frame();
        }

        // A finger on the active object called name (or path A/B): NGUI gets it in this frame's Update.
        // "NAME#N" picks the N-th (from 1) of several active objects of that name, e.g. clones of one prefab.
        public static bool Click(string name)
        {
            int hash = name.LastIndexOf('#'), n = 1;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash); else n = 1;
            var go = Engine.FindAll(name).Skip(n - 1).FirstOrDefault();
            if (go == null) return false;
            // NGUI clicks on release: the click's frame sees no mouse-down.
            Engine.Frame(() => { if (go) UICamera.Deliver(go); });
            return true;
        }

        public static void Back()
        {
            Input.keysDown.Add(KeyCode.Escape);
            Engine.Frame();
        }

        public static void Focus(bool on)
        {
            foreach (var go in Engine.ActiveObjects())
                foreach (var c in go.components.ToArray())
                    if (c is Behaviour b && b.live) Engine.Send(b, "OnApplicationFocus", on, true);
            Engine.Frame();
        }

        // The scene name, then each active label with its text and each active button, in hierarchy order.
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.Append("scene ").Append(SceneManager.GetActiveScene().name).Append('\n');
            foreach (var go in Engine.ActiveObjects())
            {
                foreach (var c in go.components)
                {
                    if (c is UILabel l && l.enabled) sb.Append("label ").Append(Path(go)).Append(": ").Append((l.text ?? "").Replace("\n", "\\n")).Append('\n');
                    else if (c is UIButton u && u.enabled) sb.Append("button ").Append(Path(go)).Append(u.isEnabled ? "" : " (disabled)").Append('\n');
                }
            }
            return sb.ToString();
        }

        static string Path(GameObject go)
        {
            var t = go.transform;
            return t.parent == null ? go.name : t.parent.name + "/" + go.name;
        }
    }
}
