/*
 * Holds a small ball's state and colour for GksixBallMgr to compare on contact.
 */
using UnityEngine;

public class GKsixSmallBallMgr : MonoBehaviour
{
    public int SmallBallState { get; set; }
    public BallColorType SmallBallColor { get; set; }
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
