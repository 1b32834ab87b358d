// The session's part for the finish: a distance mission driven to its end, its finish window's
// rows, stars, gold and experience, the doubling by video, and the map's best result.
using System;
using System.Linq;
using ME;
using UnityEngine;

public static class FinishSession
{
	public static void Run()
	{
		RaceScene.Register();
		// Must come after RaceScene.Register: it sets RaceScene.Extra, so the race scene that
		// StartRace builds gets the mission HUD, the level table and the achievement window.
		FinishScene.Register();
		var mission = new PickRaceMode { missionType = Constants.MissionType.Distance, kilometers = 2, copsEnabled = true, pursuitLevel = 2, difficultyStars = 2, track = RaceMap.CityDay };
		// The loop below registers exactly three near misses, matching this requirement of 3,
		// before the achievement window's labels are read.
		mission.userAction.Add(new UserAction { id = "NearMiss", type = UserActionCheckerType.SumOneRace, category = UserActionCategory.NearMiss, descriptionKey = "NearMissMission", requirement = 3 });
		var player = DataModel.PlayerInfo;
		// Read before the race starts so the message can print experience and level as before ->
		// after.
		int exp = player.Exp, level = player.Level;
		RaceScene.StartRace(mission);
		// Starting the race banks any race left unfinished before it.
		int gold = player.Gold;
		var race = DataModel.RaceManager.CurrentRace;
		for (int i = 1; i <= 3; i++)
			race.RegisterNearMiss(i);
		var achievement = UnityEngine.Object.FindObjectOfType<AchievementWindow>();
		Console.WriteLine("Distance mission 2 km on " + race.Id + ": " + achievement.titleLabel.text + ", " + achievement.descriptionLabel.text.ToLower());
		int frames = 0;
		// Each frame adds a tenth of its delta time at speed and 0.01 of distance; the 6000-frame
		// cap ends the loop if the race never reports finished.
		while (!race.IsFinished && frames++ < 6000)
		{
			race.AddTimeOnSpeed(Time.deltaTime * 0.1f);
			race.AddDistance(0.01f);
			Host.Frame();
		}
		// The window can open some frames after IsFinished; frames keeps counting from the first
		// loop, so both loops share one budget of 6000.
		while (Windows.GetLastWindow() == null && frames++ < 6000)
			Host.Frame();
		// These frames let the window's animation sequence (stars, counters, experience) run
		// before its labels are read.
		Host.Frames(400);
		var window = Windows.GetLastWindow().GetComponent<FinishWindowManager>();
		// Each row is caption, value and money; FinishScene.Rows gives null money where the money
		// object is hidden, and the gold part is then left out.
		Console.WriteLine("Finish window \"" + window.Title.text + "\": " + string.Join(", ", FinishScene.Rows().Select(r => r[0] + " " + r[1] + (r[2] != null ? " (" + r[2] + " gold)" : ""))));
		var counters = window.GetComponent<AnimationMultipleLabels>();
		// A star counts as earned only when its sprite is named "Star".
		Console.WriteLine("  " + window.stars.Count(s => s.spriteName == "Star") + " stars, gold " + counters.moneyCounter.label.text + " (player " + gold + " -> " + player.Gold + "), points " + counters.pointsCounter.label.text
			+ ", experience " + exp + " -> " + player.Exp + ", level " + level + " -> " + player.Level + " (bar shows " + window.LevelUpManager.label.text + ")");
		window.GetComponentInChildren<DoublePointsFinishGame>().SendMessage("OnClick");
		Host.Frames(60);
		Console.WriteLine("  doubled by video: gold " + counters.moneyCounter.label.text + ", points " + counters.pointsCounter.label.text + " (player " + player.Gold + " gold, experience still " + player.Exp + ")");
		var best = DataModel.RaceManager.BestResultForMap(race.Id);
		// Waits with a limit of 5 for the best result's saved flag; the message prints either
		// outcome.
		OnlineScene.WaitFor(() => best.saved, 5);
		Console.WriteLine("  best on " + race.Id + ": " + best.distance.ToString("F2") + " km, " + (int)(float)best.points + " points, " + (best.saved ? "confirmed by the server" : "not yet confirmed"));
	}
}
