// Stand-in for the engine's Touch and ContactPoint: plain values that the host fills in.
namespace UnityEngine
{
    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
        public Collider thisCollider;
    }
}
