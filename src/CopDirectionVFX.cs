using UnityEngine;

/// <summary>
/// The arrow at the player's car that points at the chasing cop; hidden while no cop chases.
/// </summary>
public class CopDirectionVFX : MonoBehaviour
{
	public static CopDirectionVFX instance;

	public Transform target;

	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}

	void LateUpdate()
	{
		if (target == null)
		{
			gameObject.SetActive(false);
			return;
		}
		// Turns about the vertical only, so the arrow stays flat on the road.
		Vector3 point = target.position;
		point.y = transform.position.y;
		transform.LookAt(point);
	}
}
