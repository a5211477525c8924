// Stand-in for Unity's UnityEngine.UI.CanvasScaler: the game only sets how a canvas matches the
// screen; there is no canvas to scale.
namespace UnityEngine.UI
{
    public class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }
}
