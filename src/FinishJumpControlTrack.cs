/*
 * Builds the finish-jump mixer and, while doing so, indexes each clip's start and end times by its
 * current name. It also relabels every clip as current->next, for example "A->B".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;


[TrackColor(0.7366781f, 0.3261246f, 0.8529412f)]
[TrackClipType(typeof(FinishJumpControlAsset))]
[TrackBindingType(typeof(FinishJumpControl))]
public class FinishJumpControlTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // inputCount will return number included blends

        var playable = ScriptPlayable<FinishJumpControlMixerBehaviour>.Create(graph, inputCount);
        var behavior = playable.GetBehaviour();
        // Filled here, before playback, so the mixer can look up the times of any clip by name.
        behavior.clipsTimeInfo = new Dictionary<string, ClipTimeInfo>();

        foreach (TimelineClip clip in GetClips())
        {
            // The cast holds because TrackClipType limits this track to FinishJumpControlAsset
            // clips.
            FinishJumpControlAsset markerClip = (FinishJumpControlAsset)clip.asset;
            // When several clips share a current name, the first clip wins. The later ones are
            // relabelled, but their times are never used.
            if (!behavior.clipsTimeInfo.ContainsKey(markerClip.current))
            {
                behavior.clipsTimeInfo.Add(markerClip.current, new ClipTimeInfo { start = clip.start, end = clip.end });
            }
            clip.displayName = markerClip.current + "->" + markerClip.next;
        }

        return playable;
    }
}
