/*
 * Holds pairs of named timeline points set in the inspector, each naming the point that follows
 * the current one. GetJumpTo returns the next name of the first pair whose current name matches.
 * It returns null when nothing matches or the array is unset.
 */
using UnityEngine;

public class FinishJumpControl : MonoBehaviour
{
    [SerializeField]
    private FinishJumpControlBehaviour.JumpInfo[] jumpInfos;

    /// <summary>
    /// Get next target.
    /// </summary>
    /// <param name="a_current">current frame name</param>
    /// <returns>next frame name</returns>
    public string           GetJumpTo(string a_current)
    {
        if (jumpInfos != null)
        {
            foreach (FinishJumpControlBehaviour.JumpInfo jumpInfo in jumpInfos)
            {
                if (jumpInfo.current.Equals(a_current))
                {
                    return jumpInfo.next;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Rewrites next on every pair whose current name matches, not only the first. Nothing changes
    /// when no pair matches.
    /// </summary>
    public void             SetJumpInfo(string a_current, string a_next)
    {
        for (int i = 0; i < jumpInfos.Length; i++)
        {
            if (jumpInfos[i].current.Equals(a_current))
            {
                jumpInfos[i].next = a_next;
            }
        }
    }
}
