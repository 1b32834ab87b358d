using UnityEngine;

/// <summary>
/// Follows the target from behind and above, smoothed; with no target the camera stays where it is
/// and keeps its last velocity for others to read.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public static CamSmoothFollow instance;

	public Transform target;
	public Vector3 offset = new Vector3(0f, 3f, -7f);
	public float smoothTime = 0.2f;
	public Vector3 currentVelocity;

	void Awake()
	{
		instance = this;
	}

	void LateUpdate()
	{
		if (target == null)
			return;
		Vector3 goal = target.position + target.rotation * offset;
		Vector3 position = transform.position;
		position.x = Mathf.SmoothDamp(position.x, goal.x, ref currentVelocity.x, smoothTime);
		position.y = Mathf.SmoothDamp(position.y, goal.y, ref currentVelocity.y, smoothTime);
		position.z = Mathf.SmoothDamp(position.z, goal.z, ref currentVelocity.z, smoothTime);
		transform.position = position;
		transform.LookAt(target);
	}
}
