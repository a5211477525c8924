// Stand-in for Unity's UnityEngine.Playables core: Playable, ScriptPlayable<T>, PlayableGraph,
// PlayableBehaviour, PlayableAsset, FrameData and the PlayableExtensions the timeline mixers call.
// A playable is a node holding its behaviour, its inputs and their weights; the graph knows the
// PlayableDirector that resolves it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Playables
{
    internal class PlayableNode
    {
        public PlayableGraph graph;
        public PlayableBehaviour behaviour;
        public PlayableNode[] inputs;
        public float[] weights;

        public PlayableNode(PlayableGraph graph, PlayableBehaviour behaviour, int inputCount)
        {
            this.graph = graph;
            this.behaviour = behaviour;
            inputs = new PlayableNode[inputCount];
            weights = new float[inputCount];
        }
    }

    public struct Playable
    {
        internal PlayableNode node;

        internal Playable(PlayableNode node) { this.node = node; }

        public static Playable Null { get { return new Playable(null); } }

        internal static Playable Create(PlayableGraph graph, int inputCount)
        {
            return new Playable(new PlayableNode(graph, null, inputCount));
        }
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        internal PlayableNode node;

        public static ScriptPlayable<T> Create(PlayableGraph graph, int inputCount = 0)
        {
            return Create(graph, null, inputCount);
        }

        // A template is copied, as Unity clones it, so each playable owns its behaviour.
        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0)
        {
            T behaviour = template == null ? new T() : (T)template.Copy();
            var playable = new ScriptPlayable<T> { node = new PlayableNode(graph, behaviour, inputCount) };
            behaviour.OnPlayableCreate(playable);
            return playable;
        }

        public T GetBehaviour() { return node == null ? null : (T)node.behaviour; }

        public static implicit operator Playable(ScriptPlayable<T> playable) { return new Playable(playable.node); }

        public static explicit operator ScriptPlayable<T>(Playable playable)
        {
            if (playable.node != null && !(playable.node.behaviour is T))
                throw new InvalidCastException("Can't cast Playable to ScriptPlayable<" + typeof(T).Name + ">");
            return new ScriptPlayable<T> { node = playable.node };
        }
    }

    public struct PlayableGraph
    {
        internal object resolver;

        internal PlayableGraph(object resolver) { this.resolver = resolver; }

        public object GetResolver() { return resolver; }
    }

    /// <summary>
    /// FrameData carries nothing in this stub, whereas Unity's FrameData holds values such as
    /// deltaTime and the effective weight.
    /// </summary>
    public struct FrameData
    {
    }

    /// <summary>
    /// Only OnPlayableCreate and ProcessFrame exist here; Unity's other callbacks, such as
    /// PrepareFrame and OnBehaviourPlay, are never called.
    /// </summary>
    public abstract class PlayableBehaviour
    {
        public virtual void OnPlayableCreate(Playable playable) { }

        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }

        internal PlayableBehaviour Copy() { return (PlayableBehaviour)MemberwiseClone(); }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
    }

    public static class PlayableExtensions
    {
        public static PlayableGraph GetGraph(this Playable playable) { return playable.node.graph; }

        public static int GetInputCount(this Playable playable) { return playable.node.inputs.Length; }

        public static Playable GetInput(this Playable playable, int inputIndex) { return new Playable(playable.node.inputs[inputIndex]); }

        public static float GetInputWeight(this Playable playable, int inputIndex) { return playable.node.weights[inputIndex]; }
    }

    public enum DirectorWrapMode
    {
        Hold,
        Loop,
        None
    }
}
