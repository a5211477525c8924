/*
 * Holds named boolean conditions set in the inspector, which the jump mixer reads each frame to
 * decide whether a jump clip fires. GetCondition returns the value of the first condition with a
 * matching key. It returns false when no key matches or the array is unset, so an unknown key
 * never causes a jump.
 */
using UnityEngine;

public class JumpControl : MonoBehaviour
{
    [SerializeField]
    private JumpControlBehaviour.Condition[] conditions;

    /// <summary>
    /// Get jump condition
    /// </summary>
    /// <param name="a_conditionKey">This key is use to check target animation point</param>
    /// <returns>A conditon value..</returns>
    public bool GetCondition(string a_conditionKey)
    {
        if (conditions != null)
        {
            foreach (JumpControlBehaviour.Condition currentCondition in conditions)
            {
                if (currentCondition.conditionKey.Equals(a_conditionKey))
                {
                    return currentCondition.conditionValue;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Sets every condition with a matching key, not only the first. Unknown keys change nothing.
    /// </summary>
    public void SetConditionValue(string a_conditionKey, bool a_value)
    {
        for (int i = 0; i < conditions.Length; i++)
        {
            if (conditions[i].conditionKey.Equals(a_conditionKey))
            {
                conditions[i].conditionValue = a_value;
            }
        }
    }
}
