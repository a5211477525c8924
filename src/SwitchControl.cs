/*
 * Holds named on/off switches set in the inspector, plus at most one callback per key. The switch
 * mixer reads a switch each frame: when it is off, the mixer jumps to the end of that key's
 * section. The mixer fires the key's callback when the time sits exactly on that end.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SwitchControl : MonoBehaviour
{
    [SerializeField]
    private SwitchControlBehaviour.Condition[] conditions;
    // controller sfx/action..  by  condition Key
    private Dictionary<string, Action> callbacks;

    // switch param for script play at condition
    public bool GetSwitch(string a_conditionKey)
    {
        if (conditions != null)
        {
            foreach (SwitchControlBehaviour.Condition currentCondition in conditions)
            {
                if (currentCondition.conditionKey.Equals(a_conditionKey))
                {
                    return currentCondition.active;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sets every switch with a matching key. Unknown keys change nothing.
    /// </summary>
    public void SetSwitchValue(string a_conditionKey, bool a_value)
    {
        for (int i = 0; i < conditions.Length; i++)
        {
            if (conditions[i].conditionKey.Equals(a_conditionKey))
            {
                conditions[i].active = a_value;
            }
        }
    }

    /// <summary>
    /// Turns every switch on, so the mixer no longer jumps over any section.
    /// </summary>
    public void SkipAll()
    {
        for (int i = 0; i < conditions.Length; i++)
        {
            conditions[i].active = true;
        }
    }

    /// <summary>
    /// Replaces any callback already stored under the key.
    /// </summary>
    public void AddCallback(string a_conditionKey, Action a_callback)
    {
        if (callbacks == null)
        {
            callbacks = new Dictionary<string, Action>();
        }
        callbacks[a_conditionKey] = a_callback;
    }

    /// <summary>
    /// Does nothing when no callback is stored under the key.
    /// </summary>
    public void InvokeCallback(string a_conditionKey)
    {
        if (callbacks != null && callbacks.ContainsKey(a_conditionKey))
        {
            callbacks[a_conditionKey]();
        }
    }
}
