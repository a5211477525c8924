/*
 * Builds the jump-track mixer. It maps every point name listed on a Points clip to that clip's
 * start time, and it relabels each clip in the editor by its type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

[TrackColor(0.7366781f, 0.3261246f, 0.8529412f)]
[TrackClipType(typeof(JumpControlAsset))]
[TrackBindingType(typeof(JumpControl))]
public class JumpControlTrack : TrackAsset
{
    public override Playable CreateTrackMixer(PlayableGraph graph, GameObject go, int inputCount)
    {
        // inputCount will return number included blends

        var playable = ScriptPlayable<JumpControlMixerBehaviour>.Create(graph, inputCount);
        var behavior = playable.GetBehaviour();
        behavior.markerClips = new Dictionary<string, double>();

        // Every clip is relabelled on each build, and the name is always overwritten by one of the
        // two cases below.
        foreach (TimelineClip clip in GetClips())
        {
            JumpControlAsset markerClip = (JumpControlAsset)clip.asset;
            var name = clip.displayName;

            switch (markerClip.type)
            {
                case JumpControlBehaviour.Type.JumpToPoint:
                    // Example: jumpTo "Loop" gives the label "↩Loop".
                    name = "↩" + markerClip.jumpTo;
                    break;

                case JumpControlBehaviour.Type.Points:
                    // Example: points {"A","B"} on a clip starting at 2.0 give the label "● A B "
                    // and map both A and B to 2.0.
                    name = "● ";
                    for (int i = 0; i < markerClip.points.Length; i++)
                    {
                        name += markerClip.points[i]+" ";
                        // A point named on several clips keeps the start time of the first clip
                        // listed.
                        if (!behavior.markerClips.ContainsKey(markerClip.points[i]))
                        {
                            behavior.markerClips.Add(markerClip.points[i], clip.start);
                        }
                    }

                    break;
            }
            clip.displayName = name;
        }

        return playable;
    }
}
