/*
 * Each frame, for every clip with weight above zero, looks up the end time stored for the clip's
 * key. The track fills markerClips when it builds this mixer. The mixer fires the SwitchControl
 * callback for the key when the director's time equals that end exactly. It moves the director to
 * that end when the control's switch for the key is off.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class SwitchControlMixerBehaviour : PlayableBehaviour
{
    private PlayableDirector director;

    /// <summary>
    /// Keys must match a clip's key on this track, or the lookups below throw KeyNotFoundException.
    /// </summary>
    public Dictionary<string, double> markerClips;

    public override void OnPlayableCreate(Playable playable)
    {
        director = (playable.GetGraph().GetResolver() as PlayableDirector);
    }

    // NOTE: This function is called at runtime and edit time.  Keep that in mind when setting the values of properties.
    public override void ProcessFrame(Playable playable, FrameData info, object playerData)
    {
        SwitchControl sc = playerData as SwitchControl;

        if (!sc)
            return;

        int inputCount = playable.GetInputCount();
        for (int i = 0; i < inputCount; i++)
        {
            float inputWeight = playable.GetInputWeight(i);

            // Track matter 
            // Only when it playing, we got inputWeight gretater than 0
            if (inputWeight > 0.0f)
            {
                ScriptPlayable<SwitchControlBehaviour> inputPlayable = (ScriptPlayable<SwitchControlBehaviour>)playable.GetInput(i);
                SwitchControlBehaviour behaviour = inputPlayable.GetBehaviour();

                // The comparison is exact equality. Normal playback rarely lands on the end value,
                // but the jump below sets the time to exactly that value.
                if (director.time == markerClips[behaviour.condition.conditionKey])
                {
                    sc.InvokeCallback(behaviour.condition.conditionKey);
                }

                // Example: a clip spans 3.0 to 6.0 and its key "Intro" is off. At time 3.2 the
                // director is moved to 6.0.
                if (!sc.GetSwitch(behaviour.condition.conditionKey))
                {
                    var goTime = markerClips[behaviour.condition.conditionKey];

                    // jump to end
                    director.time = goTime;
                }
            }
        }
    }


}
