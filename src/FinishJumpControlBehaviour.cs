/*
 * Per-clip data for the finish-jump track: a pair of point names, filled in from the clip asset.
 */
using System;
using UnityEngine.Playables;

[Serializable]
public class FinishJumpControlBehaviour : PlayableBehaviour
{
    // Editor propert in Asset
    public JumpInfo jumpInfo;

    [Serializable]
    public struct JumpInfo
    {
        public string current;
        public string next;
    }
}
