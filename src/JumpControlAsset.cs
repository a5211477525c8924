/*
 * A clip asset that copies its type, target and point names into each behaviour it creates. It
 * sets the behaviour's condition key to jumpTo and its value to false, so the mixer asks the bound
 * JumpControl about a condition with the same name as the target point.
 */
using UnityEngine;
using UnityEngine.Playables;

public class JumpControlAsset : PlayableAsset
{
    [HideInInspector]
    public JumpControlBehaviour template;
    public JumpControlBehaviour.Type type;
    public string[] points;
    public string jumpTo;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<JumpControlBehaviour>.Create(graph, template, 0);
        var behavior = playable.GetBehaviour();
        behavior.type = type;
        behavior.jumpTo = jumpTo;
        behavior.points = points;
        behavior.condition.conditionKey = jumpTo;
        behavior.condition.conditionValue = false;

        return playable;
    }
}
