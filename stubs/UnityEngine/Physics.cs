// Stand-in for the engine's physics components: data holders only, no solver runs.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public float maxAngularVelocity { get; set; } = 7f;
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;

        /// <summary>
        /// Velocity changes at once in this stub, whereas Unity applies added forces at the next
        /// physics step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (isKinematic)
                return;
            if (mode == ForceMode.Impulse)
                velocity += force / mass;
            else if (mode == ForceMode.VelocityChange)
                velocity += force;
            else if (mode == ForceMode.Acceleration)
                velocity += force * Time.fixedDeltaTime;
            else
                velocity += force / mass * Time.fixedDeltaTime;
        }

        public void AddTorque(Vector3 torque)
        {
            // Torque is divided by mass here, whereas Unity divides it by the inertia tensor.
            if (!isKinematic)
                angularVelocity += torque / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class WheelCollider : Collider
    {
        public Vector3 center { get; set; }
    }

    public class Joint : Component
    {
        public float breakForce { get; set; } = float.PositiveInfinity;
    }

    public class HingeJoint : Joint
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject, Vector3 relativeVelocity, params ContactPoint[] contacts)
        {
            this.gameObject = gameObject;
            this.relativeVelocity = relativeVelocity;
            this.contacts = contacts;
        }

        public GameObject gameObject { get; }
        public Vector3 relativeVelocity { get; }
        public ContactPoint[] contacts { get; }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Transform transform { get { return gameObject.transform; } }
    }
}
