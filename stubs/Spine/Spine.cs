// Stand-in for the Spine runtime (Spine.AnimationState, Spine.TrackEntry) and Spine.Unity's
// SkeletonAnimation. No skeleton is drawn: SetAnimation runs an animation whose length comes from
// the view's list on SkeletonAnimation ("animations": [{"name": ..., "duration": ...}]); Complete
// fires at the end of each pass (every loop, or once for a non-looping animation). The state
// advances by Time.deltaTime while the SkeletonAnimation is active.
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

namespace Spine
{
    /// <summary>
    /// Callers can read or set nothing on this entry. Spine's TrackEntry exposes its track,
    /// animation, loop flag and time.
    /// </summary>
    public class TrackEntry
    {
        internal int trackIndex;
        internal string animationName;
        internal float duration;
        internal bool loop;
        internal float time;
        internal int passes;
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public event TrackEntryDelegate Complete;

        internal readonly SkeletonAnimation owner;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        internal AnimationState(SkeletonAnimation owner) { this.owner = owner; }

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { trackIndex = trackIndex, animationName = animationName, duration = owner.DurationOf(animationName), loop = loop };
            tracks.RemoveAll(t => t.trackIndex == trackIndex);
            tracks.Add(entry);
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        internal void Update(float delta)
        {
            foreach (TrackEntry entry in tracks.ToArray())
            {
                if (!tracks.Contains(entry) || (!entry.loop && entry.passes > 0))
                    continue;
                entry.time += delta;
                int passes = entry.duration > 0 ? (int)(entry.time / entry.duration) : entry.passes + 1;
                if (!entry.loop)
                    passes = Math.Min(passes, 1);
                while (entry.passes < passes)
                {
                    entry.passes++;
                    if (Complete != null)
                        Complete(entry);
                }
            }
        }
    }
}

namespace Spine.Unity
{
    public class SkeletonAnimation : MonoBehaviour
    {
        [Serializable]
        public class AnimationLength
        {
            public string name;
            public float duration;
        }

        public AnimationLength[] animations;

        [NonSerialized] private Spine.AnimationState m_State;

        public Spine.AnimationState AnimationState
        {
            get
            {
                if (m_State == null || m_State.owner != this)
                    m_State = new Spine.AnimationState(this);
                return m_State;
            }
        }

        public Spine.AnimationState state { get { return AnimationState; } }

        internal float DurationOf(string animationName)
        {
            if (animations != null)
                foreach (AnimationLength animation in animations)
                    if (animation.name == animationName)
                        return animation.duration;
            throw new ArgumentException("Animation not found: " + animationName, "animationName");
        }

        void Update()
        {
            // Time advances at Time.deltaTime alone. Spine's SkeletonAnimation also scales it by
            // its timeScale field, which this stub lacks.
            AnimationState.Update(Time.deltaTime);
        }
    }
}
