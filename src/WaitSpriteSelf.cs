/*
 * Calls PlayForward on its TweenAlpha at start and again on every frame.
 */
using UnityEngine;

/// <summary>load scene away</summary>
public class WaitSpriteSelf : MonoBehaviour
{
    void Start()
    {
        gameObject.GetComponent<TweenAlpha>().PlayForward();
    }

    void Update()
    {
        gameObject.GetComponent<TweenAlpha>().PlayForward();
    }
}
