/*
 * Per-clip data for the jump track. A Points clip names positions on the timeline. A JumpToPoint
 * clip names a target, and its condition key decides whether the jump happens.
 */
using System;
using UnityEngine.Playables;

[Serializable]
public class JumpControlBehaviour : PlayableBehaviour
{
    // Editor propert in Asset
    public Type type;
    public Condition condition;
    public string jumpTo;
    public string[] points;


    [Serializable]
    public struct Condition
    {
        public string conditionKey;
        public bool conditionValue;
    }

    public enum Type
    {
        Points,
        JumpToPoint,
    }
}
