// The session's part for the race: the picked mission started, driven with the keys, crashed,
// revived, paused and resumed, and left (aborted).
using System;
using UnityEngine;

public static class RaceSession
{
	public static void Run()
	{
		// Registered again for this session's race scene.
		RaceScene.Register();
		// Keys drive the car in this session; the control type is set back to ACC at its end.
		Constants.Default.controllType = Constants.ControllType.KEYS;
		// Falls back to the current mission when no mission was picked before.
		if (Race.pickRaceMode == null)
			Race.pickRaceMode = MissionManager.CurrentMission.pickRace;
		var mission = Race.pickRaceMode;
		var window = ME.Windows.GetLastWindow();
		// With a mission window open the race starts from its start button, otherwise straight
		// from the mission.
		var start = window != null ? window.GetComponentInChildren<StartRaceButton>() : null;
		if (start != null)
		{
			// The mission window's start button; with a video to show it opens the boosters first.
			start.SendMessage("OnClick");
			var boosters = ME.Windows.GetLastWindow();
			var go = boosters != null ? boosters.GetComponentInChildren<SimpleStartRaceButton>() : null;
			if (go != null)
				go.SendMessage("OnClick");
			Host.Frame();
		}
		else
			RaceScene.StartRace(mission);
		var race = DataModel.RaceManager.CurrentRace;
		var hud = RaceScene.Scores;
		Console.WriteLine("Race: " + mission.missionType + " on " + Application.loadedLevelName + " in the " + DataModel.Inventory.CurrentCar.id + ", health " + race.Health);

		// 360 frames, which the message gives as 6 s at 60 a second; the score label turns red on
		// overspeed.
		Host.Frames(360);
		Console.WriteLine("  6 s on the keys: speed " + RaceScene.Control.currentSpeed.ToString("0.00") + ", HUD " + hud.distanceLabel.text + " km, "
			+ hud.scoresLabel.text + " points" + (hud.scoresLabel.color.Equals(Color.red) ? " (red: overspeed)" : "") + ", " + race.TimeOnSpeed.ToString("0.00") + " at speed");
		Host.PressKey(KeyCode.LeftArrow);
		// Left is held until the car is at or left of x = 6, then nitro for 60 frames.
		while (RaceScene.Car.transform.position.x > 6f)
			Host.Frame();
		Host.ReleaseKey(KeyCode.LeftArrow);
		Host.PressKey(KeyCode.LeftShift);
		Host.Frames(60);
		Host.ReleaseKey(KeyCode.LeftShift);
		// The nitro bar's fill is scaled to a tank of 10: a fill of 0.7 prints 7.
		Console.WriteLine("  left onto the oncoming lane with nitro: " + RaceScene.OpposingLaneTime.text + " s shown, tank " + (RaceScene.Nitro.Bar.fillAmount * 10).ToString("0") + " of 10");
		Host.PressKey(KeyCode.RightArrow);
		// Right is held until the car is back at the spawn x.
		while (RaceScene.Car.transform.position.x < RaceScene.SpawnX)
			Host.Frame();
		Host.ReleaseKey(KeyCode.RightArrow);

		// Along the border for a second, into the back of a car, then a hit that throws the car back.
		RaceScene.Car.SendMessage("OnCollisionEnter", new Collision(RaceScene.Border, Vector3.right));
		Host.Frames(60);
		RaceScene.Car.SendMessage("OnCollisionExit", new Collision(RaceScene.Border, Vector3.right));
		var car = RaceScene.Car.transform;
		// A traffic car 4 units ahead, pushed along Vector3.back at 40; the second one below uses
		// 180 where this uses 0, and 60.
		RaceScene.Hit(RaceScene.TrafficCar(car.position + Vector3.forward * 4f, 0f, 20f), Vector3.back, Vector3.back * 40f);
		Console.WriteLine("Crash: border and a rear hit leave health " + race.Health.ToString("0") + " (slider " + hud.healthSlider.value.ToString("0.00") + ")");
		// The car's velocity is reversed before the head-on hit.
		RaceScene.Car.rigidbody.velocity = -RaceScene.Car.rigidbody.velocity;
		RaceScene.Hit(RaceScene.TrafficCar(car.position + Vector3.forward * 4f, 180f, 20f), Vector3.back, Vector3.back * 60f);
		Host.Frames(60);
		Console.WriteLine("  a head-on wreck: " + race.Status + ", time scale " + Time.timeScale.ToString("0.00") + ", revive for " + RaceScene.ReviveCostLabel.text + " gold or a video");

		int gold = DataModel.PlayerInfo.Gold;
		// Gold pays for the revive when the player can afford the cost, otherwise the video button
		// is used.
		var button = gold >= race.ReviveCost ? RaceScene.ReviveGold : RaceScene.ReviveVideo;
		button.SendMessage("OnClick");
		Host.Frames(330);
		Console.WriteLine("Revived for " + button.reason.ToString().ToLower() + ": " + race.Status + ", health " + race.Health + ", gold " + gold + " -> " + DataModel.PlayerInfo.Gold
			+ ", time scale " + Time.timeScale.ToString("0.00") + ", speed " + RaceScene.Control.currentSpeed.ToString("0.00"));

		// The pause button is pressed as a finger-down on its object.
		FingerGestures.HostFingerDown(RaceScene.Pause.gameObject);
		Host.Frames(30);
		Console.WriteLine("Pause button: " + race.Status + ", time scale " + Time.timeScale + ", window " + ME.Windows.GetLastWindow().name);
		// Unlike the menu's back key, here press and release each get their own frame.
		Host.PressKey(KeyCode.Escape);
		Host.Frame();
		Host.ReleaseKey(KeyCode.Escape);
		Host.Frame();
		Console.WriteLine("  back key: " + race.Status + ", time scale " + Time.timeScale.ToString("0.00"));

		gold = DataModel.PlayerInfo.Gold;
		// gold is read again, as the revive may have spent some.
		RaceScene.Exit.SendMessage("OnClick");
		Host.Frame();
		Console.WriteLine("Exit: " + race.Status + " with " + race.Points.ToString("0") + " points, gold " + gold + " -> " + DataModel.PlayerInfo.Gold);
		Constants.Default.controllType = Constants.ControllType.ACC;
	}
}
