/*
 * Animation event receivers: UseCoin clears the static coin-animation flag, GetCoin does nothing.
 */
using UnityEngine;
public class AnimationEvent : MonoBehaviour
{
    public void UseCoin()
    {
        OverContainerCenterCtrlSelf.IsPlayingCoinAnimation = false;
    }
    public void GetCoin()
    {
    }
}
