using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps traffic on the road ahead of the player: cars from its prefabs on its lanes, as many as
/// TrafficDensity asks, each at TrafficSpeed. Cars left behind are dropped. With a pursuit level
/// some cars on the player's side are police, waiting or in traffic.
/// </summary>
public class TrafficGenerator : MonoBehaviour
{
	public static TrafficGenerator instance;

	public MobCar[] carPrefabs;
	public MobCar[] copPrefabs;
	// Lane centres across the road (x); lanes left of GamePlayManager.opposingLaneDistance carry
	// oncoming traffic.
	public float[] lanes;
	public float aheadDistance = 300f;
	public float behindDistance = 30f;
	public float nearDistance = 40f;
	public float minGap = 15f;

	/// <summary>
	/// Cars per kilometre of road ahead: 80 keeps 24 cars within 300 units.
	/// </summary>
	public float TrafficDensity { get; set; }
	public float TrafficSpeed { get; set; }

	List<MobCar> mobs = new List<MobCar>();
	bool filled;

	void Awake()
	{
		instance = this;
	}

	public void UnregisterMob(MobCar mob)
	{
		mobs.Remove(mob);
	}

	void Update()
	{
		if (LocalPlayer.instance.motor == null)
			return;
		float playerZ = LocalPlayer.instance.motor.transform.position.z;

		for (int i = mobs.Count - 1; i >= 0; i--)
		{
			MobCar mob = mobs[i];
			if (mob != null)
			{
				float dz = mob.transform.position.z - playerZ;
				if (dz > -behindDistance && dz < aheadDistance * 2f)
					continue;
				if (mob.target != null)
					Destroy(mob.target.gameObject);
				Destroy(mob.gameObject);
			}
			mobs.RemoveAt(i);
		}

		int wanted = (int)(TrafficDensity * aheadDistance / 1000f);
		// The first fill spreads cars over the whole road ahead; later ones come in at its far end.
		float from = filled ? aheadDistance * 0.75f : nearDistance;
		for (int tries = 0; mobs.Count < wanted && tries < wanted; tries++)
		{
			Spawn(playerZ + Random.Range(from, aheadDistance));
		}
		if (wanted > 0)
			filled = true;
	}

	void Spawn(float z)
	{
		float x = lanes[Random.Range(0, lanes.Length)];
		foreach (MobCar other in mobs)
		{
			if (Mathf.Abs(other.transform.position.x - x) < 1f && Mathf.Abs(other.transform.position.z - z) < minGap)
				return;
		}
		bool oncoming = x < GamePlayManager.instance.opposingLaneDistance;
		// Each car on the player's side is a cop with the chance pursuit level / 20, a quarter at
		// five stars.
		bool cop = !oncoming && copPrefabs.Length > 0 && Random.Range(0f, 20f) < GamePlayManager.instance.pursuitStars;
		MobCar[] prefabs = cop ? copPrefabs : carPrefabs;
		MobCar prefab = prefabs[Random.Range(0, prefabs.Length)];
		GameObject go = Instantiate(prefab.gameObject, new Vector3(x, transform.position.y, z), Quaternion.Euler(0f, oncoming ? 180f : 0f, 0f)) as GameObject;
		MobCar mob = go.GetComponent<MobCar>();
		mob.m_speed = TrafficSpeed;
		if (cop)
		{
			// Half the cops stand in their lane and wait for the player to come by.
			CopBotAi copAi = go.GetComponent<CopBotAi>();
			copAi.enabled = true;
			copAi.copMode = Random.Range(0, 2) == 0 ? CopBotAi.Mode.WAITING : CopBotAi.Mode.INTRAFFIC;
			if (copAi.copMode == CopBotAi.Mode.WAITING)
				mob.m_speed = 0f;
		}
		mobs.Add(mob);
	}
}
