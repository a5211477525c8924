// Stand-in for Unity's UnityEngine.Timeline: TimelineAsset (duration, tracks), TrackAsset (clips,
// GetClips, CreateTrackMixer), TimelineClip (start, duration, end, asset, displayName), the track
// attributes, and TimelinePlayable, which builds one mixer per track and evaluates it each frame:
// a clip's input weight is 1 while start <= time < end (and at the timeline's own end, where a
// holding director stays), 0 otherwise. ActivationTrack keeps its bound GameObject active while
// one of its clips is under the time.
using System;
using System.Collections.Generic;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineAsset : PlayableAsset
    {
        public List<TrackAsset> tracks = new List<TrackAsset>();
        private double m_FixedDuration;

        // A duration set in the view is a fixed length; otherwise the timeline ends with its last clip.
        public double duration
        {
            get
            {
                if (m_FixedDuration > 0) return m_FixedDuration;
                double end = 0;
                foreach (TrackAsset track in tracks)
                    foreach (TimelineClip clip in track.GetClips())
                        end = Math.Max(end, clip.end);
                return end;
            }
            set { m_FixedDuration = value; }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            var playable = ScriptPlayable<TimelinePlayable>.Create(graph, tracks.Count);
            TimelinePlayable timeline = playable.GetBehaviour();
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackAsset track = tracks[i];
                List<TimelineClip> clips = new List<TimelineClip>(track.GetClips());
                Playable mixer = track.CreateTrackMixer(graph, owner, clips.Count);
                for (int c = 0; c < clips.Count && c < mixer.node.inputs.Length; c++)
                {
                    PlayableAsset asset = clips[c].asset as PlayableAsset;
                    if (asset != null)
                        mixer.node.inputs[c] = asset.CreatePlayable(graph, owner).node;
                }
                playable.node.inputs[i] = mixer.node;
                timeline.outputs.Add(new TimelinePlayable.Output { track = track, mixer = mixer, clips = clips });
            }
            return playable;
        }
    }

    public abstract class TrackAsset : PlayableAsset
    {
        public List<TimelineClip> clips = new List<TimelineClip>();

        public IEnumerable<TimelineClip> GetClips() { return clips; }

        public virtual Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return Playable.Create(graph, inputCount);
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner) { return Playable.Null; }
    }

    [Serializable]
    public class TimelineClip
    {
        public double start;
        public double duration;
        public Object asset;
        public string displayName;

        public double end { get { return start + duration; } }
    }

    public class TimelinePlayable : PlayableBehaviour
    {
        internal class Output
        {
            public TrackAsset track;
            public Playable mixer;
            public List<TimelineClip> clips;
        }

        internal List<Output> outputs = new List<Output>();

        // Sets the clip weights for the time, then lets the clips and the track mixer process the
        // frame with the track's binding as player data.
        internal void Evaluate(double time, double timelineEnd, Func<TrackAsset, object> binding)
        {
            foreach (Output output in outputs)
            {
                object playerData = binding(output.track);
                PlayableNode mixer = output.mixer.node;
                for (int i = 0; i < mixer.weights.Length; i++)
                {
                    TimelineClip clip = i < output.clips.Count ? output.clips[i] : null;
                    bool under = clip != null && clip.start <= time && (time < clip.end || time >= timelineEnd && clip.end >= timelineEnd);
                    // Weights here are only 0 or 1, so overlapping clips never blend; Unity eases
                    // and blends clips into fractional weights.
                    mixer.weights[i] = under ? 1f : 0f;
                }
                for (int i = 0; i < mixer.inputs.Length; i++)
                {
                    if (mixer.weights[i] > 0 && mixer.inputs[i] != null && mixer.inputs[i].behaviour != null)
                        mixer.inputs[i].behaviour.ProcessFrame(new Playable(mixer.inputs[i]), new FrameData(), playerData);
                }
                if (mixer.behaviour != null)
                    mixer.behaviour.ProcessFrame(output.mixer, new FrameData(), playerData);
            }
        }
    }

    [TrackBindingType(typeof(GameObject))]
    public class ActivationTrack : TrackAsset
    {
        public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
        {
            return ScriptPlayable<ActivationMixerPlayable>.Create(graph, inputCount);
        }
    }

    internal class ActivationMixerPlayable : PlayableBehaviour
    {
        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            GameObject target = playerData as GameObject;
            if (target == null)
                return;
            bool active = false;
            for (int i = 0; i < playable.GetInputCount(); i++)
                active |= playable.GetInputWeight(i) > 0;
            if (target.activeSelf != active)
                target.SetActive(active);
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackColorAttribute : Attribute
    {
        /// <summary>
        /// The color is dropped in this stub, while Unity's attribute keeps it for the editor.
        /// </summary>
        public TrackColorAttribute(float r, float g, float b) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class TrackClipTypeAttribute : Attribute
    {
        public readonly Type inspectedType;
        public TrackClipTypeAttribute(Type clipClass) { inspectedType = clipClass; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TrackBindingTypeAttribute : Attribute
    {
        public readonly Type type;
        public TrackBindingTypeAttribute(Type type) { this.type = type; }
    }
}
