// The session's part for the traffic: a race through traffic with the police on the road.
using System;
using System.Linq;
using UnityEngine;

public static class TrafficSession
{
	public static void Run()
	{
		RaceScene.Register();
		TrafficScene.Register();
		UnityEngine.Random.seed = 7;
		RaceScene.StartRace(TrafficScene.Mission(99, 45, 5));
		var race = DataModel.RaceManager.CurrentRace;
		Host.Frames(10);
		var mobs = (MobCar[])UnityEngine.Object.FindObjectsOfType(typeof(MobCar));
		Console.WriteLine("Traffic: " + mobs.Length + " cars at " + mobs[0].m_speed + ", " + mobs.Count(m => m.GetComponent<CopBotAi>() != null) + " of them police; pursuit stars " + TrafficScene.Stars.stars.Count(s => s.gameObject.activeSelf));

		// Full speed down the line between the oncoming lane and the player's first lane.
		var car = RaceScene.Car;
		car.transform.position = new Vector3(7.5f, 0.8f, 0f);
		car.rigidbody.velocity = Vector3.forward * RaceScene.Control.maxSpeed;
		Host.Frames(240);
		Console.WriteLine("  4 s between the lanes: " + race.nearMissCombos + " near misses, combo " + TrafficScene.ComboLabel.text + ", " + race.NearMissMoney + " coins");

		// Into the back of the nearest cop ahead still in the traffic.
		var cop = ((CopBotAi[])UnityEngine.Object.FindObjectsOfType(typeof(CopBotAi))).Where(c => c.copMode == CopBotAi.Mode.INTRAFFIC && c.transform.position.z > car.transform.position.z).OrderBy(c => c.transform.position.z).First();
		car.transform.position = cop.transform.position - new Vector3(0f, 0f, 4.5f);
		TrafficScene.Hit(cop.gameObject, Vector3.back);
		Host.Frame();
		Console.WriteLine("  hit a cop in the traffic: " + cop.copMode + " with siren " + (cop.siren.isPlaying ? "on" : "off") + ", arrow " + (CopDirectionVFX.instance.gameObject.activeSelf ? "shown" : "hidden"));
		Host.Frames(120);
		Console.WriteLine("  2 s later the cop is " + (car.transform.position.z - cop.transform.position.z).ToString("F0") + " units behind at speed " + cop.GetComponent<CarControl>().currentSpeed.ToString("F2"));

		// The cop rams the back of a traffic car.
		var ahead = TrafficScene.Place(TrafficScene.CarPrefab, cop.transform.position + new Vector3(0f, 0f, 4.5f), 45f);
		var contact = new ContactPoint { point = cop.transform.position, normal = Vector3.back };
		cop.SendMessage("OnCollisionEnter", new Collision(ahead.gameObject, Vector3.zero, contact));
		Host.Frame();
		Console.WriteLine("  the cop rams a car: " + cop.copMode + ", siren " + (cop.siren.isPlaying ? "on" : "off") + ", arrow " + (CopDirectionVFX.instance.gameObject.activeSelf ? "shown" : "hidden") + "; pursuit gold " + race.PursuitGold + " of " + race.Gold);
		TrafficScene.Unregister();
	}
}
