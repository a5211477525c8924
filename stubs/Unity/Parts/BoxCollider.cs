// Stand-in for Unity's 3D UnityEngine.BoxCollider, which NGUI buttons carry to be hit by touches: here
// only its box (size and centre, in local units) is kept; clicks are delivered by name.
namespace UnityEngine
{
    public class BoxCollider : Component
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }
}
