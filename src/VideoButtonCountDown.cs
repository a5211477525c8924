/*
 * Starts the assigned animator's ad countdown whenever this object is enabled.
 */
using UnityEngine;

public class VideoButtonCountDown : MonoBehaviour
{
    [SerializeField]
    OverNumAnimator overNumAnimator;

    private void OnEnable()
    {

        overNumAnimator.ShowAdCountDown();
    }
}
