using UnityEngine;

public class FightCameraMgar : MonoBehaviour
{
    void Start()
    {

        // Fixed orthographic size for this level's camera: 1080 / 100 = 10.8.
        this.gameObject.GetComponent<Camera>().orthographicSize = SingleClass<GameInit>.Instance.CamareSize;
    }

    void Update()
    {

    }
}
