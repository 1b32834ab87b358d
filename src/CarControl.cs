using UnityEngine;

/// <summary>
/// Drives a car from its inputs without a physics solver: currentSpeed is the share of maxSpeed the
/// car runs at, and the car moves along its heading at currentSpeed * maxSpeed, sliding across the
/// road as it steers.
/// </summary>
public class CarControl : MonoBehaviour
{
	// Gas adds motorPerformancePeak * 0.04 of top speed per second: a peak of 5 reaches full speed
	// from rest in 5 s.
	const float Acceleration = 0.04f;
	// Brakes take brakeForceFactor * 0.5 of top speed per second.
	const float Braking = 0.5f;
	// Without gas the car loses 5 % of top speed per second.
	const float Drag = 0.05f;
	// Nitro adds 30 % of top speed per second on top of the gas, up to top speed.
	const float NitroAcceleration = 0.3f;
	// Sideways speed in units per second per unit of steer and grip, at full speed.
	const float Sideways = 3f;

	public float maxSpeed = 50f;
	public float motorPerformancePeak = 5f;
	public float brakeForceFactor = 1f;
	public float frontSidewaysGrip = 1f;

	public WheelCollider[] leftWheels;
	public WheelCollider[] rightWheels;
	public float jumpStrength = 0.2f;

	public float steerInput;
	public float gasInput;
	public float brakeInput;
	public bool nitroInput;

	public float currentSpeed;

	/// <summary>
	/// Readies a car that starts driving late, such as a traffic car turned cop: it takes over
	/// from the speed its body already has.
	/// </summary>
	public void Init()
	{
		steerInput = 0f;
		gasInput = 0f;
		brakeInput = 0f;
		nitroInput = false;
		enabled = true;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		Vector3 forward = transform.forward;
		// The speed starts from what the body does now, so hits and revives that change the
		// velocity count.
		if (rigidbody != null && maxSpeed > 0f)
		{
			currentSpeed = Mathf.Max(0f, Vector3.Dot(rigidbody.velocity, forward) / maxSpeed);
		}

		float gas = gasInput * motorPerformancePeak * Acceleration + (nitroInput ? NitroAcceleration : 0f);
		if (currentSpeed > 1f)
		{
			// Above top speed, as after a hit that pushed it, the car eases back down to it.
			currentSpeed = Mathf.Max(1f, currentSpeed - Drag * dt);
		}
		else if (gas > 0f)
		{
			currentSpeed = Mathf.Min(1f, currentSpeed + gas * dt);
		}
		else
		{
			currentSpeed -= Drag * dt;
		}
		currentSpeed = Mathf.Max(0f, currentSpeed - brakeInput * brakeForceFactor * Braking * dt);

		// A standing car does not slide sideways; the slide grows with speed up to full speed.
		float sideways = steerInput * frontSidewaysGrip * Sideways * Mathf.Min(currentSpeed, 1f);
		Vector3 velocity = forward * (currentSpeed * maxSpeed) + transform.right * sideways;
		if (rigidbody != null)
		{
			rigidbody.velocity = velocity;
		}
		transform.position += velocity * dt;
	}
}
