/*
 * Each frame, for every JumpToPoint clip with weight above zero, asks the bound JumpControl
 * whether the clip's condition is true. If it is, the mixer moves the director to the time stored
 * for jumpTo in markerClips. Points clips do nothing here. They only supply the times when the
 * track builds the mixer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class JumpControlMixerBehaviour : PlayableBehaviour
{
    private PlayableDirector director;
    public Dictionary<string, double> markerClips;
    public override void OnPlayableCreate(Playable playable)
    {
        director = (playable.GetGraph().GetResolver() as PlayableDirector);
    }

    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        JumpControl jumpControl = playerData as JumpControl;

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
                ScriptPlayable<JumpControlBehaviour> inputPlayable = (ScriptPlayable<JumpControlBehaviour>)playable.GetInput(i);
                JumpControlBehaviour behaviour = inputPlayable.GetBehaviour();

                if (behaviour.type == JumpControlBehaviour.Type.JumpToPoint)
                {
                    // The key equals jumpTo, as set by the asset. Example: a clip with jumpTo
                    // "Loop" jumps when the control's "Loop" condition is true. Nothing here
                    // clears the condition, so the jump repeats on every frame the clip is active.
                    if (jumpControl.GetCondition(behaviour.condition.conditionKey))
                    {
                        // jumpTo must be named by some Points clip, or the lookup throws
                        // KeyNotFoundException.
                        var goTime = markerClips[behaviour.jumpTo];

                        // jump to next
                        (playable.GetGraph().GetResolver() as PlayableDirector).time = goTime;
                    }
                }
            }
        }
    }
}
