/*
 * Shakes the attached transform for a short burst. Shake stores the current position and rotation
 * as the origin and sets a starting intensity. Each Update then places the object at that origin
 * plus a random offset scaled by the intensity, which falls by a fixed step per frame.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    Vector3 originPosition;
    Quaternion originRotation;

    float shake_decay;
    float shake_intensity;

    private int ShakeTytpe = 0;
    void Update()
    {

        if (shake_intensity > 0f)
        {

            Vector3 newR = Random.insideUnitSphere;
            Vector3 target = new Vector3();
            // Type 0 shakes along x only, 1 along y only, and 2 along all axes while also
            // jittering rotation; any other value leaves target at zero, so the object stays at
            // its origin.
            if(ShakeTytpe == 0)
            {
                target = new Vector3(newR.x, 0, 0);
            }
            else if(ShakeTytpe == 1)
            {
                target = new Vector3(0, newR.y, 0);
            }
            else if(ShakeTytpe == 2)
            {
                target = newR;
                transform.rotation = new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
            }
            transform.position = originPosition + target * shake_intensity;
            // With the values from Shake (0.1 falling by 0.002 per frame) the shake lasts about 50
            // frames, so its length in seconds follows the frame rate.
            shake_intensity -= shake_decay;
        }
    }

    public void Shake(int type)
    {
        ShakeTytpe = type;
        originPosition = transform.position;
        originRotation = transform.rotation;
        shake_intensity = .1f;
        shake_decay = 0.002f;
    }
}
