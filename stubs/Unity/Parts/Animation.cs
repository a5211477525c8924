// Stand-in for Unity's UnityEngine.Animator, Animation (legacy), AnimationClip and AnimationEvent.
// Nothing is drawn: a clip is a name, a length and its events, written in the view. Playing a clip
// runs its clock on game time (Time.deltaTime, times the animator's speed); each event, when its
// time comes, calls its method on the component's GameObject by SendMessage, as Unity's animation
// events do.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
        public float floatParameter;
        public int intParameter;
    }

    public class AnimationClip : Object
    {
        public float length;
        public bool loop;
        // Animator only: the state that follows when a clip that does not loop has ended
        // (an exit-time transition in Unity's controller).
        public string next;
        public AnimationEvent[] events;
        // Transform curves: "localScale" or "localPosition" of the object at path ("" = the
        // animated object), sampled linearly between keys and held after the last one.
        public Curve[] curves;

        [Serializable]
        public class Curve
        {
            public string path = "";
            public string property;
            public Key[] keys;
        }

        [Serializable]
        public class Key
        {
            public float time;
            public Vector3 value;
        }

        void Sample(GameObject go, float t)
        {
            if (curves == null) return;
            foreach (Curve c in curves)
            {
                Transform tr = c.path == "" ? go.transform : go.transform.Find(c.path);
                if (tr == null || c.keys.Length == 0) continue;
                int i = 1;
                while (i < c.keys.Length && c.keys[i].time < t) i++;
                Key a = c.keys[Math.Min(i - 1, c.keys.Length - 1)], b = c.keys[Math.Min(i, c.keys.Length - 1)];
                float k = b.time > a.time ? Mathf.Clamp01((t - a.time) / (b.time - a.time)) : 1;
                Vector3 v = Vector3.Lerp(a.value, b.value, k);
                if (c.property == "localScale") tr.localScale = v; else tr.localPosition = v;
            }
        }

        // Sends the events timed in (from, to] (from included when `fresh`), wrapping a looping clip.
        internal void Fire(GameObject go, float from, float to, bool fresh)
        {
            if (events == null) return;
            while (true)
            {
                float end = loop && length > 0 ? Math.Min(to, length) : to;
                foreach (AnimationEvent e in events)
                {
                    if ((fresh ? e.time >= from : e.time > from) && e.time <= end)
                    {
                        object arg = e.stringParameter != null ? e.stringParameter
                            : e.floatParameter != 0 ? e.floatParameter
                            : e.intParameter != 0 ? (object)e.intParameter : null;
                        go.SendMessage(e.functionName, arg, SendMessageOptions.DontRequireReceiver);
                    }
                }
                if (!(loop && length > 0 && to > length)) return;
                to -= length;
                from = 0;
                fresh = true;
            }
        }

        // Moves a clip's clock by dt; the caller's fields are updated before any event runs, so
        // an event may start another clip. Returns false once a clip that does not loop has ended.
        internal static bool Advance(GameObject go, AnimationClip clip, ref float time, ref bool fresh, float dt)
        {
            float from = time, to = time + dt;
            bool wasFresh = fresh, playing = true;
            if (!clip.loop || clip.length <= 0)
            {
                if (to >= clip.length) { to = clip.length; playing = false; }
                time = to;
            }
            else
                time = to % clip.length;
            fresh = false;
            clip.Sample(go, time);
            clip.Fire(go, from, to, wasFresh);
            return playing;
        }

        internal static AnimationClip Find(AnimationClip[] clips, string name)
        {
            return clips == null ? null : Array.Find(clips, c => c != null && c.name == name);
        }
    }

    public class Animator : Behaviour
    {
        // The controller's states, one clip each; the first is the default state, played whenever
        // the animator is enabled.
        public AnimationClip[] clips;
        public float speed = 1;
        AnimationClip m_Clip;
        float m_Time;
        bool m_Fresh, m_Playing;
        Dictionary<string, bool> m_Bools;

        void OnEnable()
        {
            if (clips != null && clips.Length > 0) Begin(clips[0], 0);
        }

        // As Unity: without a normalized time, asking for the state already playing changes nothing.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            AnimationClip clip = AnimationClip.Find(clips, stateName);
            if (clip == null)
            {
                Debug.Log("Animator.GotoState: State could not be found: " + stateName + " (" + name + ")");
                return;
            }
            if (float.IsNegativeInfinity(normalizedTime))
            {
                if (clip == m_Clip) return;
                normalizedTime = 0;
            }
            Begin(clip, normalizedTime * clip.length);
        }

        void Begin(AnimationClip clip, float time)
        {
            m_Clip = clip;
            m_Time = time;
            m_Fresh = true;
            m_Playing = true;
        }

        public void SetBool(string name, bool value)
        {
            if (m_Bools == null) m_Bools = new Dictionary<string, bool>();
            m_Bools[name] = value;
        }

        void Update()
        {
            if (!m_Playing) return;
            AnimationClip clip = m_Clip;
            bool playing = AnimationClip.Advance(gameObject, clip, ref m_Time, ref m_Fresh, Time.deltaTime * speed);
            if (!playing && m_Clip == clip && m_Fresh == false)
            {
                m_Playing = false;
                if (!string.IsNullOrEmpty(clip.next)) Play(clip.next);
            }
        }
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip;
        public bool playAutomatically = true;
        float m_Time;
        bool m_Fresh, m_Playing;

        void Start()
        {
            if (playAutomatically) Play();
        }

        public bool Play()
        {
            if (clip == null) return false;
            m_Time = 0;
            m_Fresh = true;
            m_Playing = true;
            return true;
        }

        void Update()
        {
            if (m_Playing && !AnimationClip.Advance(gameObject, clip, ref m_Time, ref m_Fresh, Time.deltaTime) && !m_Fresh)
                m_Playing = false;
        }
    }
}
