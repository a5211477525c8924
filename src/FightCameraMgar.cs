using UnityEngine;

public class FightCameraMgar : MonoBehaviour
{
    void Start()
    {

        // Fixed orthographic size for this level's camera. It matches GameInit.CamareSize of 1080
        // / 100 = 10.8.
        this.gameObject.GetComponent<Camera>().orthographicSize = 10.8f;
    }

    void Update()
    {

    }
}
