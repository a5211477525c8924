/*
 * Builds the switch-track mixer. It maps each clip's key to that clip's end time and labels every
 * clip with its key.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackColor(0.7366781f, 0.3261246f, 0.8529412f)]
[TrackClipType(typeof(SwitchControlAsset))]
[TrackBindingType(typeof(SwitchControl))]
public class SwitchControlTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // inputCount will return number included blends

        var playable = ScriptPlayable<SwitchControlMixerBehaviour>.Create(graph, inputCount);
        var behavior = playable.GetBehaviour();
        behavior.markerClips = new Dictionary<string, double>();

        foreach (TimelineClip clip in GetClips())
        {
            SwitchControlAsset markerClip = (SwitchControlAsset)clip.asset;
            // When several clips share a key, the end time of the first clip listed is used.
            if (!behavior.markerClips.ContainsKey(markerClip.conditionKey))
            {
                behavior.markerClips.Add(markerClip.conditionKey, clip.end);
            }
            clip.displayName = markerClip.conditionKey;
        }
        return playable;
    }
}
