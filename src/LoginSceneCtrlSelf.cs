using UnityEngine;
using DG.Tweening;


/// <summary>
/// Login scene controller; it has no behaviour yet.
/// </summary>
public class LoginSceneCtrlSelf : MonoBehaviour {


    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
}
