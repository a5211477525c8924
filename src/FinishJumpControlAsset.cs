/*
 * A Timeline clip asset that copies its current and next point names into the behaviour of each
 * playable it creates, so the mixer can read which point the clip marks and where to go after it.
 */
using UnityEngine;
using UnityEngine.Playables;

public class FinishJumpControlAsset : PlayableAsset
{
    [HideInInspector]
    public FinishJumpControlBehaviour template;
    public string current;
    public string next;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<FinishJumpControlBehaviour>.Create(graph, template, 0);
        var behavior = playable.GetBehaviour();
        behavior.jumpInfo.current = current;
        behavior.jumpInfo.next = next;
        return playable;
    }
}
