/*
 * Registers this object as the login root in GameInit and keeps it alive across scene loads.
 */
using UnityEngine;

public class UIRootLoginCtrlSelf : MonoBehaviour
{   
    void Start()
    {
        SingleClass<GameInit>.Instance.UIRoot_Login = gameObject; //add this to call after nav from fight to home
        DontDestroyOnLoad(gameObject);  //if this is root
    }
}
