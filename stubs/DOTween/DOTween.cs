// Stand-in for DOTween (DG.Tweening): DOTween.To tweens a float through a setter over game time
// with DOTween's default ease (OutQuad); a Sequence plays its appended tweens one after another.
// Tweens are advanced by Time.deltaTime from a hidden "[DOTween]" runner object kept across scenes;
// a finished tween is killed unless SetAutoKill(false); Kill drops a tween at once.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var tweener = new Tweener(setter, startValue, endValue, duration);
            DOTweenComponent.Add(tweener);
            return tweener;
        }

        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            DOTweenComponent.Add(sequence);
            return sequence;
        }
    }

    public abstract class Tween
    {
        internal bool autoKill = true;
        internal bool killed;
        internal Sequence owner;

        // Moves the tween on by dt; returns the time left over once it is complete, or -1.
        internal abstract float Advance(float dt);
    }

    public class Tweener : Tween
    {
        private readonly DOSetter<float> setter;
        private readonly float from, to, duration;
        private float elapsed;

        internal Tweener(DOSetter<float> setter, float from, float to, float duration)
        {
            this.setter = setter;
            this.from = from;
            this.to = to;
            this.duration = duration;
        }

        internal override float Advance(float dt)
        {
            elapsed += dt;
            float t = duration > 0 ? Mathf.Min(1f, elapsed / duration) : 1f;
            // The value is always eased OutQuad, DOTween's default ease. DOTween also offers
            // SetEase to choose another ease, but this stub has no SetEase.
            float eased = -t * (t - 2f);
            setter(from + (to - from) * eased);
            return t >= 1f ? Mathf.Max(0f, elapsed - duration) : -1f;
        }
    }

    public class Sequence : Tween
    {
        private readonly Queue<Tween> queue = new Queue<Tween>();

        public Sequence Append(Tween tween)
        {
            tween.owner = this;
            queue.Enqueue(tween);
            return this;
        }

        internal override float Advance(float dt)
        {
            while (queue.Count > 0)
            {
                float left = queue.Peek().Advance(dt);
                if (left < 0)
                    return -1f;
                queue.Dequeue();
                dt = left;
            }
            return dt;
        }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// This only flags the tween, and it leaves the list at the next Update. DOTween's Kill
        /// also takes an optional complete argument, which this stub lacks.
        /// </summary>
        public static void Kill(this Tween t)
        {
            t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }
    }

    internal class DOTweenComponent : MonoBehaviour
    {
        private static DOTweenComponent instance;
        private readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (instance == null)
            {
                var go = new GameObject("[DOTween]");
                Object.DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            instance.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.owner != null || tween.killed)
                    continue;
                if (tween.Advance(Time.deltaTime) >= 0 && tween.autoKill)
                    tween.killed = true;
            }
            tweens.RemoveAll(t => t.killed || t.owner != null);
        }
    }
}
