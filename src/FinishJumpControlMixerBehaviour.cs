/*
 * Drives the finish-jump track each frame. For every clip with weight above zero, it compares the
 * director's time with the end of the clip registered under that clip's current name. When the
 * time is less than 0.03 seconds before that end, or already past it, and a next name is set, it
 * moves the director to the start of the clip registered under next. The track fills clipsTimeInfo
 * when it builds this mixer. The bound FinishJumpControl is used only to check that a binding
 * exists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class FinishJumpControlMixerBehaviour : PlayableBehaviour
{
    private PlayableDirector director;
    public Dictionary<string, ClipTimeInfo> clipsTimeInfo;
    public override void OnPlayableCreate(Playable playable)
    {
        // The director is taken from the graph's resolver, and it is null when the resolver is not
        // a PlayableDirector.
        director = (playable.GetGraph().GetResolver() as PlayableDirector);
    }

    // NOTE: This function is called at runtime and edit time.  Keep that in mind when setting the values of properties.
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        FinishJumpControl jumpControl = playerData as FinishJumpControl;

        if (!jumpControl)
            return;

        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);

            // Track matter 
            // Only when it playing, we got inputWeight gretater than 0
            if (inputWeight > 0.0f)
            {
                ScriptPlayable<FinishJumpControlBehaviour> inputPlayable = (ScriptPlayable<FinishJumpControlBehaviour>)playable.GetInput(i);
                FinishJumpControlBehaviour behaviour = inputPlayable.GetBehaviour();
                Debug.LogError("delta: " + (clipsTimeInfo[behaviour.jumpInfo.current].end - director.time));
                // Example: the current clip ends at 5.0 and the time is 4.98, so the delta is 0.02
                // and the jump happens. A negative delta, with the time past the end, also passes.
                if (clipsTimeInfo[behaviour.jumpInfo.current].end - director.time < 0.03 && !string.IsNullOrEmpty(behaviour.jumpInfo.next))
                {
                    // next must equal the current name of some clip on this track, or the lookup
                    // throws KeyNotFoundException.
                    var goTime = clipsTimeInfo[behaviour.jumpInfo.next].start;
                    // jump to next
                    (playable.GetGraph().GetResolver() as PlayableDirector).time = goTime;
                }
            }
        }
    }
}
