using UnityEngine;

/// <summary>
/// A traffic car: while alive it drives straight ahead at m_speed, taking along the target its
/// joint hangs on. Its CarControl waits until the car is handed to the police AI.
/// </summary>
public class MobCar : MonoBehaviour
{
	public enum Behaviour
	{
		CCnone, CCpolice
	}

	public Behaviour behaviour;
	public Transform target;
	public float m_speed;
	public bool isAlive = true;
	public bool nearMissed;
	public bool nearMissCondidate;
	public GameObject lights;

	void Awake()
	{
		CarControl control = GetComponent<CarControl>();
		if (control != null)
			control.enabled = false;
	}

	void Update()
	{
		if (!isAlive)
			return;
		Vector3 step = transform.forward * m_speed * Time.deltaTime;
		transform.position += step;
		// A target inside the car moves with it already.
		if (target != null && target.parent != transform)
			target.position += step;
		if (rigidbody != null)
			rigidbody.velocity = transform.forward * m_speed;
	}

	public void disableLight()
	{
		if (lights != null)
			lights.SetActive(false);
	}
}
