/*
 * Per-clip data for the switch track: the section's key and an active flag copied from the asset.
 */
using System;
using UnityEngine.Playables;

[Serializable]
public class SwitchControlBehaviour : PlayableBehaviour
{
    // Editor propert in Asset
    public Condition condition;

    [Serializable]
    public struct Condition
    {
        public string conditionKey;
        public bool active;
    }
}
