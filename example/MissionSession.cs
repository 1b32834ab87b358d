// The session's part for the missions: the map's pins, random missions, the custom race settings, and the
// current star mission picked (its window open: the race starts from there).
using System;
using System.Linq;
using ME;
using UnityEngine;

public static class MissionSession
{
	public static void Run()
	{
		PickGenerator map = MissionScene.Build();
		Host.Frame();
		// Single throws unless the map holds exactly one star mission pin.
		MapPickElementMission star = Pins().OfType<MapPickElementMission>().Single();
		// The random pin with the least-filled progress bar is kept to be watched until it leaves.
		var random = Pins().OfType<MapPickElementRandom>().OrderBy(p => p.ProgressSprite.fillAmount).First();
		// Every pin but the star mission is counted as random.
		Console.WriteLine("Map: star mission " + star.TitleLabel.text + " and " + (Pins().Length - 1) + " random pins");
		// 330 frames, which the message gives as 5.5 s at 60 frames a second (330 / 60).
		Host.Frames(330);
		// Distinct points in PickGenerator.used are counted apart from the pins on them.
		Console.WriteLine("After 5.5 s: " + Pins().Length + " pins (at most " + map.maxPicks + ") on " + PickGenerator.used.Distinct().Count() + " points");
		foreach (var pin in Pins().OfType<MapPickElementRandom>().Take(2))
			Console.WriteLine("  Random: " + Describe(pin.pickRaceMode));

		float fill = random.ProgressSprite.fillAmount;
		int frames = 0;
		// The pin counts as gone once its point leaves PickGenerator.used; 3000 frames (50 s at 60
		// a second) cap the wait.
		while (PickGenerator.used.Contains(random.point) && frames++ < 3000)
			Host.Frame();
		Console.WriteLine("Random pin: bar " + fill.ToString("0.00") + ", gone " + (frames / 60f).ToString("0.0") + " s later");

		var menu = MissionScene.SettingsMenu();
		var settings = menu.GetComponent<EldenexSettings>();
		var distance = menu.transform.Find("distance").GetComponent<FloatView>();
		// The key "EldenexSettings" decides between printing the restored distance and setting
		// first-run values below.
		Console.WriteLine("Custom race: " + (PlayerPrefs.HasKey("EldenexSettings") ? "restored " + distance.Value + " km" : "nothing saved yet"));
		if (!PlayerPrefs.HasKey("EldenexSettings"))
		{
			// Values are set only on a first run; a later run keeps what was saved.
			distance.Value = 8;
			menu.transform.Find("copsStars").GetComponent<FloatView>().Value = 2;
			menu.transform.Find("trafficDensity").GetComponent<FloatView>().Value = 60;
			menu.transform.Find("trafficSpeed").GetComponent<FloatView>().Value = 40;
			menu.transform.Find("ActionValue0").GetComponent<FloatView>().Value = 6;
			settings.cops.value = true;
		}
		// Set on every run, restored settings or not.
		settings.distanceToggle.value = true;
		// createdRandom is read only after the menu is destroyed and one frame has run.
		UnityEngine.Object.Destroy(menu);
		Host.Frame();
		var custom = PickRaceMode.createdRandom;
		Console.WriteLine("  saved: " + Describe(custom) + "; a random mission now asks " + PickRaceMode.CreateRandom().userAction[0].DescriptionDesc.ToLower());
		frames = 0;
		// Waits until some pin holds this very mission object, again with a 3000-frame cap.
		while (!Pins().Any(p => p.pickRaceMode == custom) && frames++ < 3000)
			Host.Frame();
		Console.WriteLine("  next random pin after " + (frames / 60f).ToString("0.0") + " s: " + Pins().First(p => p.pickRaceMode == custom).TitleLabel.text);

		star.gameObject.SendMessage("OnClick");
		Host.Frame();
		var noLevel = Windows.GetLastWindow().GetComponent<WindowNoLevel>();
		if (noLevel != null)
		{
			// After a won star mission the next one may need a higher level: the custom race is picked then.
			Console.WriteLine("Star mission " + star.TitleLabel.text + ": " + noLevel.label.text);
			// Hide(0) and a frame close the no-level window before the custom race's pin is
			// clicked.
			Windows.GetLastWindow().Hide(0);
			Host.Frame();
			Pins().First(p => p.pickRaceMode == custom).ContainerWidget.gameObject.SendMessage("OnClick");
			Host.Frame();
		}
		// Either path, by the star pin or the custom pin, has to end with a mission description
		// window on top.
		var window = Windows.GetLastWindow().GetComponent<MissionDescriptionWindow>();
		var start = window.GetComponentInChildren<StartMissionRaceButton>();
		// starMission tells which path picked the mission; only active labels are joined, and
		// "[bbffff]" is removed from the description texts.
		Console.WriteLine((Race.pickRaceMode.starMission ? "Star mission" : "Custom race") + " picked: " + window.missionLabel.text + ", "
			+ string.Join(", ", new[] { window.distanceLabel, window.timeLabel }.Where(l => l.gameObject.activeSelf).Select(l => l.text))
			+ ", pursuit " + window.pursuitLevel.stars.Count(s => s.gameObject.activeSelf) + " stars"
			+ string.Concat(window.missionDescriptions.Where(l => l.gameObject.activeSelf).Select(l => ", " + l.text.Replace("[bbffff]", "")))
			+ ", difficulty " + window.missionDifficulty.stars.Count(s => s.activeSelf) + "; map " + start.texture.mainTexture.name);
	}

	/// <summary>
	/// Found anew on each call, so counts and lookups see pins added or removed since the last one.
	/// </summary>
	static MapPickElement[] Pins()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(MapPickElement)).Cast<MapPickElement>().ToArray();
	}

	static string Describe(PickRaceMode race)
	{
		// A time trial adds its time in minutes and seconds: 125 prints as 2:05 ((int)125 / 60 =
		// 2, 125 % 60 = 5 padded to "05").
		return race.missionType + " " + race.kilometers.ToString("0.#") + " km on " + race.track + (race.missionType == Constants.MissionType.TimeTrial ? " in " + (int)race.time / 60 + ":" + ((int)race.time % 60).ToString("00") : "")
			+ (race.copsEnabled ? ", cops " + race.pursuitLevel + " stars" : ", no cops") + ", difficulty " + race.difficultyStars
			+ (race.userAction.Count > 0 ? ", " + string.Join(", ", race.userAction.Select(a => a.DescriptionDesc.ToLower())) : "");
	}
}
