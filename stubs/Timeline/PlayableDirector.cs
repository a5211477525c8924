// Stand-in for Unity's UnityEngine.Playables.PlayableDirector: plays the TimelineAsset of the view
// on game time. Play builds the graph (one mixer per track, created by the track), Update advances
// time by Time.deltaTime and evaluates every track with its binding; at the duration the wrap mode
// holds, loops or stops. A time set from outside (a mixer's jump) is evaluated as set on the next
// frame. Disabling the component stops it; playOnAwake plays it when enabled.
using System;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public class PlayableDirector : Behaviour
    {
        // A binding from the view: the track's name and the object it drives; a GameObject gives
        // its component of the track's TrackBindingType.
        [Serializable]
        public class Binding
        {
            public string track;
            public GameObject target;
        }

        public PlayableAsset playableAsset;
        public bool playOnAwake = true;
        public DirectorWrapMode extrapolationMode = DirectorWrapMode.Hold;
        public Binding[] bindings;

        [NonSerialized] private TimelinePlayable m_Timeline;
        [NonSerialized] private bool m_Playing;
        [NonSerialized] private bool m_Seeked;
        [NonSerialized] private double m_Time;

        public double time
        {
            get { return m_Time; }
            set { m_Time = value; m_Seeked = true; }
        }

        public double duration
        {
            get
            {
                TimelineAsset timeline = playableAsset as TimelineAsset;
                return timeline == null ? 0 : timeline.duration;
            }
        }

        // Starts from 0 when stopped, goes on when paused, and changes nothing while playing.
        public void Play()
        {
            if (m_Timeline == null)
            {
                TimelineAsset timeline = playableAsset as TimelineAsset;
                if (timeline == null)
                    return;
                var root = (ScriptPlayable<TimelinePlayable>)timeline.CreatePlayable(new PlayableGraph(this), gameObject);
                m_Timeline = root.GetBehaviour();
                time = 0;
            }
            m_Playing = true;
        }

        public void Stop()
        {
            m_Timeline = null;
            m_Playing = false;
            m_Time = 0;
        }

        public void Pause()
        {
            m_Playing = false;
        }

        public void Resume()
        {
            if (m_Timeline != null)
                m_Playing = true;
        }

        void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (!m_Playing)
                return;
            if (!m_Seeked)
                m_Time += Time.deltaTime;
            m_Seeked = false;
            double end = duration;
            if (m_Time >= end)
            {
                if (extrapolationMode == DirectorWrapMode.None)
                {
                    Stop();
                    return;
                }
                m_Time = extrapolationMode == DirectorWrapMode.Loop && end > 0 ? m_Time % end : end;
            }
            m_Timeline.Evaluate(m_Time, end, BindingOf);
        }

        private object BindingOf(TrackAsset track)
        {
            if (bindings == null)
                return null;
            foreach (Binding binding in bindings)
            {
                if (binding.track != track.name || binding.target == null)
                    continue;
                foreach (TrackBindingTypeAttribute attribute in track.GetType().GetCustomAttributes(typeof(TrackBindingTypeAttribute), true))
                {
                    if (typeof(Component).IsAssignableFrom(attribute.type))
                        return binding.target.GetComponent(attribute.type);
                }
                return binding.target;
            }
            return null;
        }
    }
}
