using UnityEngine;

/// <summary>
/// The police AI of a cop car. A waiting cop starts the chase when the player comes within sight,
/// an in-traffic one when it is hit; then, siren on, it drives after the player's car with its
/// CarControl. A destroyed cop stops.
/// </summary>
public class CopBotAi : MonoBehaviour
{
	public enum Mode
	{
		INTRAFFIC, WAITING, CHASE, DESTROYED
	}

	public Mode copMode = Mode.INTRAFFIC;
	public AudioSource siren;
	public float sightDistance = 30f;

	CarControl control;
	MobCar mob;

	void Awake()
	{
		control = GetComponent<CarControl>();
		mob = GetComponent<MobCar>();
	}

	public void StartWorking()
	{
		copMode = Mode.CHASE;
		siren.Play();
		// Taken out of the traffic; CarControl drives from here on.
		if (mob != null && mob.enabled)
		{
			TrafficGenerator.instance.UnregisterMob(mob);
			mob.enabled = false;
		}
		if (!control.enabled)
			control.Init();
		if (CopDirectionVFX.instance != null)
		{
			CopDirectionVFX.instance.target = transform;
			CopDirectionVFX.instance.gameObject.SetActive(true);
		}
	}

	void Update()
	{
		Transform player = LocalPlayer.instance.motor != null ? LocalPlayer.instance.motor.transform : null;
		switch (copMode)
		{
			case Mode.WAITING:
				if (player != null && (player.position - transform.position).sqrMagnitude < sightDistance * sightDistance)
					StartWorking();
				break;
			case Mode.INTRAFFIC:
				// Knocked off its joint by a hit, it leaves the traffic and starts the chase.
				if (mob != null && !mob.enabled)
					StartWorking();
				break;
			case Mode.CHASE:
				if (player == null)
				{
					control.gasInput = 0f;
					break;
				}
				// Full gas while behind the player, brakes once past it; steers towards its lane.
				bool behind = Vector3.Dot(player.position - transform.position, transform.forward) > 0f;
				control.gasInput = behind ? 1f : 0f;
				control.brakeInput = behind ? 0f : 1f;
				control.steerInput = Mathf.Clamp(Vector3.Dot(player.position - transform.position, transform.right) * 0.5f, -1f, 1f);
				break;
			case Mode.DESTROYED:
				// A wrecked cop still in the traffic stops too.
				if (mob != null)
					mob.isAlive = false;
				control.steerInput = 0f;
				control.gasInput = 0f;
				control.brakeInput = 1f;
				break;
		}
	}
}
