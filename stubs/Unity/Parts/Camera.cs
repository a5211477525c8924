// Stand-in for Unity's UnityEngine.Camera. Nothing is rendered: a camera keeps its orthographic size
// (half the view's height in world units) and Camera.main finds the main one.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }
    }
}
