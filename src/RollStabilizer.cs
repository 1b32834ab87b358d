/*
 * Pushes the body back upright each physics step with torque toward world up.
 */
using UnityEngine;

public class RollStabilizer : MonoBehaviour {
    public float stability = 0.3f;
    public float speed = 2.0f;

    void FixedUpdate()
    {
        // The up axis is rotated ahead by the current angular velocity for stability/speed seconds
        // (0.3/2 = 0.15 s). Its cross product with world up gives the correcting torque, scaled by
        // speed squared.
        Quaternion q = Quaternion.AngleAxis(rigidbody.angularVelocity.magnitude * Mathf.Rad2Deg * stability/speed, rigidbody.angularVelocity);
        Vector3 t = q * transform.up;
        Vector3 r = Vector3.Cross(t,  Vector3.up);
        
        rigidbody.AddTorque(r * speed * speed);
    }
}
