/*
 * A clip asset that copies its condition key and active flag into each behaviour it creates. New
 * clips start active. The mixer uses only the key; the on/off value it tests comes from the bound
 * SwitchControl.
 */
using UnityEngine;
using UnityEngine.Playables;

public class SwitchControlAsset : PlayableAsset
{
    [HideInInspector]
    public SwitchControlBehaviour template;
    public string conditionKey;
    public bool active = true;
    public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
    {
        var playable = ScriptPlayable<SwitchControlBehaviour>.Create(graph, template, 0);
        var behavior = playable.GetBehaviour();
        behavior.condition.conditionKey = conditionKey;
        behavior.condition.active = active;
        return playable;
    }
}
