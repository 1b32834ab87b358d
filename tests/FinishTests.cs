/*
 * Runs races from start to the finish window, each test in a fresh game world. Mission builds a
 * PickRaceMode and Boot sets up the world and registers the race and finish scenes. Race starts
 * the mission through RaceScene and hands back the RaceManager's current race, and Drive and the
 * Host.Frames calls move it forward. Boot has to run before Race, because Race starts the mission
 * in whatever world Boot set up. Boot also resets the static video and analytics state, which
 * would otherwise carry over from earlier tests. The tests count 60 frames as about one second of
 * game time.
 */
using System.Collections.Generic;
using System.Linq;
using ME;
using UnityEngine;
using Xunit;

public class FinishTests
{
	/// <summary>
	/// Every mission gets cops, pursuit level 2, two difficulty stars and the desert day track.
	/// Later checks depend on these values: the pursuit row reads "2", the experience sum assumes a
	/// two-star mission, and a restart loads "Desert_DAY".
	/// </summary>
	static PickRaceMode Mission(Constants.MissionType type, float km, params UserAction[] actions)
	{
		var mission = new PickRaceMode { missionType = type, kilometers = km, copsEnabled = true, pursuitLevel = 2, difficultyStars = 2, track = RaceMap.DesertDay };
		// Actions go into the mission's own userAction list, which is where their status and
		// progress are read back later.
		mission.userAction.AddRange(actions);
		return mission;
	}

	static UserAction Action(string id, UserActionCheckerType type, UserActionCategory category, int requirement)
	{
		// achievementKey equals the id, so analytics events read "ReportAchievement " followed by
		// the id. Every action uses the same description key, so the achievement window's text
		// depends only on the requirement.
		return new UserAction { id = id, type = type, category = category, requirement = requirement, achievementKey = id, descriptionKey = "NearMissMission" };
	}

	static void Boot()
	{
		// NewWorld has to come before Boot so that Boot works on the new, empty world.
		GameHost.NewWorld();
		GameHost.Boot();
		// These statics outlive a test, so each boot starts with a video available and none
		// watched.
		VideoManager.videoAvailable = true;
		VideoManager.watchedVideos = 0;
		GameAnalyticsEvents.events.Clear();
		RaceScene.Register();
		FinishScene.Register();
	}

	static Race Race(PickRaceMode mission)
	{
		// Each call replaces CurrentRace, so a second call in the same world starts a fresh race.
		// The finished race object is left as it was.
		RaceScene.StartRace(mission);
		return DataModel.RaceManager.CurrentRace;
	}

	static Race Start(PickRaceMode mission)
	{
		Boot();
		return Race(mission);
	}

	// Drives a frame at a time as GamePlayManager does, up to km or the race's end.
	static void Drive(Race race, float km)
	{
		// The 0.001 margin absorbs float drift from adding 0.05 at a time. To reach 0.9, eighteen
		// steps are needed. Without the margin, the eighteenth sum could fall just short, add a
		// nineteenth step to 0.95, and break the "0.90/1.00" label. Checking IsFinished keeps the
		// overshoot past a mission's length to at most one step.
		while (race.Distance < km - 0.001f && !race.IsFinished)
		{
			race.AddDistance(0.05f);
			Host.Frame();
		}
	}

	static T Shown<T>() where T : Component
	{
		// Gives null when no window is open, so callers can assert that no window is shown.
		var window = Windows.GetLastWindow();
		return window == null ? null : window.GetComponentInChildren<T>();
	}

	/// <summary>
	/// The lookup runs again on each use, because starting a new race or restarting can replace the
	/// scene objects.
	/// </summary>
	static RaceMode Mode { get { return Object.FindObjectOfType<RaceMode>(); } }

	// A distance mission of 2 km with cops, driven to its end with some of each stat, and its
	// finish window opened a real second later.
	static Race Finished(out int goldBefore)
	{
		// Callers use the returned race together with the gold read here, before any pay-out, to
		// check the exact amount paid.
		var race = Start(Mission(Constants.MissionType.Distance, 2));
		goldBefore = DataModel.PlayerInfo.Gold;
		// The stats are added before driving so that every row of the finish window has a non-zero
		// value.
		race.AddTimeOnSpeed(10);
		race.AddTimeOnLane(4);
		race.RegisterNearMiss(4);
		Drive(race, 2);
		// Sixty-two frames carry the game just past the one-second delay before the finish window
		// opens.
		Host.Frames(62);
		return race;
	}

	[Fact]
	public void DistanceMissionFinishesAtItsKilometres()
	{
		var race = Start(Mission(Constants.MissionType.Distance, 1));
		Drive(race, 0.9f);
		Assert.Equal(RaceState.Playing, race.Status);
		// Drive stops at 0.9 with the margin in its loop, so the label shows exactly 0.90 of 1.00.
		Assert.Equal("0.90/1.00", Mode.distanceGUI.text);
		Drive(race, 2);
		Assert.Equal(RaceState.Finished, race.Status);
		// A finished race stops Drive, so the distance ends within one 0.05 step past 1 km.
		Assert.InRange((float)race.Distance, 1f, 1.05f);
		Assert.Equal(2, RaceMode.Stars);
		// The window is not open yet at the moment of finishing. It opens only after about a
		// second of frames.
		Assert.Null(Shown<FinishWindowManager>());
		Host.Frames(62);
		Assert.NotNull(Shown<FinishWindowManager>());

		// Without a mission the mission panel hides.
		global::Race.pickRaceMode = null;
		Mode.Init(null);
		Assert.False(Mode.root.activeSelf);
	}

	[Fact]
	public void TimeTrialFailsWhenItsTimerRunsOut()
	{
		var mission = Mission(Constants.MissionType.TimeTrial, 5);
		mission.time = 2.5f;
		var race = Start(mission);
		// 2.5 seconds shows as "0:03", so the label rounds leftover time up.
		Assert.Equal("0:03", Mode.trialTimer.TimerLabel.text);
		Drive(race, 1);
		// Driving 1 km takes 20 frames, and 60 more makes 80 frames, about 1.33 s, so 1.17 s
		// remain and the label shows "0:02".
		Host.Frames(60);
		Assert.Equal("0:02", Mode.trialTimer.TimerLabel.text);
		Assert.Equal(RaceState.Playing, race.Status);
		// Another 80 frames makes 160 in all, past the 150 frames that 2.5 s covers, so the timer
		// has run out.
		Host.Frames(80);
		Assert.Equal(RaceState.Finished, race.Status);
		Assert.Equal("0:00", Mode.trialTimer.TimerLabel.text);
		Assert.Equal(Mode.failColor, Mode.trialTimer.TimerLabel.color);
		Assert.Equal(0, RaceMode.Stars);
		Host.Frames(65);
		// A time trial lost on time shows the same "Crashed!" title as a crash.
		Assert.Equal("Crashed!", Shown<FinishWindowManager>().Title.text);
	}

	[Fact]
	public void TimeTrialReachedInTimeStopsItsTimerAndEarnsTheTimeStar()
	{
		var mission = Mission(Constants.MissionType.TimeTrial, 1);
		mission.time = 90;
		var race = Start(mission);
		Assert.Equal("1:30", Mode.trialTimer.TimerLabel.text);
		// One kilometre takes 20 frames, about a third of a second, which is well inside 90 s.
		Drive(race, 1);
		Assert.Equal(RaceState.Finished, race.Status);
		string left = Mode.trialTimer.TimerLabel.text;
		// The finished race must freeze the timer, so two more seconds leave the label unchanged.
		Host.Frames(120);
		Assert.Equal(left, Mode.trialTimer.TimerLabel.text);
		Assert.Equal(Mode.successColor, Mode.trialTimer.TimerLabel.color);
		Assert.Equal(2, RaceMode.Stars);
	}

	[Fact]
	public void FreeRideEndsOnlyByCrashOrExit()
	{
		// A free ride with 0 km hides the mission panel and has no distance goal.
		var race = Start(Mission(Constants.MissionType.FreeRide, 0));
		Assert.False(Mode.root.activeSelf);
		for (int i = 0; i < 100; i++)
			race.AddDistance(0.5f);
		Host.Frames(120);
		Assert.Equal(RaceState.Playing, race.Status);
		Assert.Equal(2, RaceMode.Stars);
		RaceScene.Manager.GameOver();
		Assert.Equal(RaceState.Killed, race.Status);

		// A second race in the same world checks the other way out: the Exit button aborts the
		// race instead of killing it.
		race = Race(Mission(Constants.MissionType.FreeRide, 0));
		RaceScene.Exit.SendMessage("OnClick");
		Assert.Equal(RaceState.Aborted, race.Status);
	}

	[Fact]
	public void StarsCountTheDistanceInTimeAndEachDoneActionUpToThree()
	{
		// Each action needs one near miss, so the single near miss below completes both actions at
		// once.
		var race = Start(Mission(Constants.MissionType.Distance, 1, Action("a", UserActionCheckerType.SumOneRace, UserActionCategory.NearMiss, 1), Action("b", UserActionCheckerType.SumOneRace, UserActionCategory.NearMiss, 1)));
		race.RegisterNearMiss(1);
		Assert.All(global::Race.pickRaceMode.userAction, a => Assert.Equal(UserActionStatus.Done, a.Status));
		// Without the distance, done actions earn nothing.
		Assert.Equal(0, RaceMode.Stars);
		Drive(race, 1);
		Assert.Equal(3, RaceMode.Stars);
	}

	[Fact]
	public void FinishWindowListsTheRowsPaysOnceCountsUpAndShowsAStarASecond()
	{
		int gold;
		var race = Finished(out gold);
		// Gold is already paid when the window opens. The same check after the counters finish
		// shows that the counting animation does not pay a second time.
		Assert.Equal(gold + race.Gold, (int)DataModel.PlayerInfo.Gold);
		// Rows gives one string array per row, with the label first and the values after it.
		Assert.Equal(new[] { "Distance", "Time at high speed", "Oncoming lane", "Near misses", "Prestige", "Pursuit level", "Extra gold", "Extra points" }, FinishScene.Rows().Select(r => r[0]));
		Assert.Equal(new[] { race.Distance.ToString("F2"), race.DistanceMoney.ToString() }, FinishScene.Rows()[0].Skip(1));
		Assert.Equal(new[] { "2", race.PursuitGold.ToString() }, FinishScene.Rows()[5].Skip(1));
		// Before any doubling, the extra-gold row has a bonus of "+0%" and no third value.
		Assert.Equal(new[] { "Extra gold", "+0%", null }, FinishScene.Rows()[6]);

		var manager = Shown<FinishWindowManager>();
		Assert.Equal("Finished!", manager.Title.text);
		// The first star appears 61 frames after the window opens, and each further star appears
		// 60 frames later. The third star stays blank because this race earned two.
		Host.Frames(61);
		Assert.Equal(new[] { "Star", "", "" }, manager.stars.Select(s => s.spriteName));
		Host.Frames(60);
		Assert.Equal(new[] { "Star", "Star", "" }, manager.stars.Select(s => s.spriteName));
		Host.Frames(16);
		var counters = Shown<AnimationMultipleLabels>();
		// Partway through the animation the money counter sits strictly between 1 and the final
		// gold.
		Assert.InRange(int.Parse(counters.moneyCounter.label.text), 1, race.Gold - 1);
		Host.Frames(30);
		Assert.Equal(race.Gold.ToString(), counters.moneyCounter.label.text);
		Assert.Equal(((int)race.PointsWithBonus).ToString(), counters.pointsCounter.label.text);
		Assert.Equal(gold + race.Gold, (int)DataModel.PlayerInfo.Gold);

		// Built again, the rows are laid out from the first place with none of the old ones left.
		var rows = Object.FindObjectOfType<DynamicScrollView>();
		// Init rebuilds the list of rows. The first item must sit at the origin, and after a frame
		// the grid must hold exactly the 8 rows, with no leftovers.
		rows.Init();
		Assert.Equal(Vector3.zero, rows.currentItems[0].transform.localPosition);
		Host.Frame();
		Assert.Equal(8, rows.grid.transform.childCount);
	}

	[Fact]
	public void DoublingByVideoMultipliesScoreAndMoneyOnce()
	{
		int gold;
		var race = Finished(out gold);
		// Three hundred frames let every finish animation end before the doubling button is
		// pressed.
		Host.Frames(300);
		int raceGold = race.Gold;
		var button = Shown<DoublePointsFinishGame>().gameObject;
		button.SendMessage("OnClick");
		// The button hides itself after one use, so doubling cannot be applied twice.
		Assert.False(button.activeSelf);
		Assert.Equal(new[] { "+100%", "+100%" }, FinishScene.Rows().Skip(6).Select(r => r[1]));
		// A margin of one is allowed on either side because doubling may round.
		Assert.InRange((int)race.Gold, 2 * raceGold - 1, 2 * raceGold + 1);
		Host.Frames(40);
		var counters = Shown<AnimationMultipleLabels>();
		Assert.Equal(race.Gold.ToString(), counters.moneyCounter.label.text);
		Assert.Equal(((int)race.PointsWithBonus).ToString(), counters.pointsCounter.label.text);
		Assert.Equal(gold + race.Gold, (int)DataModel.PlayerInfo.Gold);
		// Exactly one video is counted for the doubling.
		Assert.Equal(1, VideoManager.watchedVideos);
	}

	[Fact]
	public void ExperienceIsAddedOnceAndALevelUpMovesTheBarAndShowsTheEffect()
	{
		int gold;
		Finished(out gold);
		var bar = Shown<LevelUpGUI>();
		float atLevelUp = -1;
		// The handler records the bar's value at the moment experience changes, to show where the
		// fill starts.
		DataModel.PlayerInfo.ExpChanged += p => atLevelUp = bar.slider.value;
		Host.Frames(200);
		// The bar fills from where it stood, and not at once to the old level's end.
		Assert.Equal(0f, atLevelUp);
		// Two stars of a two-star mission: 2 * (50 + 2 * 25) = 200, then + 200 * 1.2 for pursuit level 2.
		Assert.Equal(440, DataModel.PlayerInfo.Exp);
		Assert.Equal(2, DataModel.PlayerInfo.Level);
		Host.Frames(200);
		Assert.Equal("Level 2", bar.label.text);
		Assert.Equal(0.6f, bar.slider.value, 2);
		Assert.True(Shown<FinishWindowManager>().LevelUpVfx.activeSelf);
		// Doubling after the level-up must not add experience again, so Exp stays at 440.
		Shown<DoublePointsFinishGame>().SendMessage("OnClick");
		Host.Frames(200);
		Assert.Equal(440, DataModel.PlayerInfo.Exp);
	}

	[Fact]
	public void WithoutVideoTheDoublingIsHiddenAndRestartStartsAFreshRace()
	{
		Boot();
		// This is set after Boot, because Boot turns video availability back on.
		VideoManager.videoAvailable = false;
		var finished = Race(Mission(Constants.MissionType.Distance, 1));
		Drive(finished, 1);
		Host.Frames(63);
		Assert.False(Windows.GetLastWindow().transform.Find("DoubleByVideo").gameObject.activeSelf);
		var root = RaceScene.Root;
		int exp = DataModel.PlayerInfo.Exp;
		// Restart must give a new scene root, close the finish window, restore time scale 1 and
		// create a new race with zero distance and full health.
		Shown<GameFinishScrollDelegate>().restartGO.SendMessage("OnClick");
		Host.Frame();
		Assert.Equal("Desert_DAY", Application.loadedLevelName);
		Assert.NotSame(root, RaceScene.Root);
		Assert.Null(Shown<FinishWindowManager>());
		Assert.Equal(1f, Time.timeScale);
		var race = DataModel.RaceManager.CurrentRace;
		Assert.NotSame(finished, race);
		Assert.Equal(0f, (float)race.Distance);
		Assert.Equal(race.StartingHealth, race.Health);
		// Nothing drives this race here, so its distance and points must come from the running
		// game over 360 frames.
		Host.Frames(360);
		Assert.True(race.Distance > 0.1f && race.Points > 0f);
		// Restarting must not add experience a second time.
		Assert.Equal(exp, DataModel.PlayerInfo.Exp);
	}

	[Fact]
	public void StarMissionAdvancesTheMissionIndexOnlyWithAStar()
	{
		Boot();
		var mission = Mission(Constants.MissionType.Distance, 1);
		mission.starMission = true;
		var finish = RaceScene.Extra;
		// The previous Extra hook is kept and called first. The new hook then adds a
		// MissionManager whose only star mission is this one.
		RaceScene.Extra = root => { finish(root); root.AddComponent<MissionManager>().starMissions = new List<StarMission> { new StarMission { pickRace = mission } }; };
		Race(mission);
		// A crash followed by the revive screen's finish path must hide restart and leave the
		// mission index and experience unchanged.
		RaceScene.Manager.GameOver();
		RaceScene.Revive.HideAndShowFinishWindow();
		Host.Frames(200);
		Assert.False(Shown<GameFinishScrollDelegate>().restartGO.activeSelf);
		Assert.Equal(0, DataModel.ActionsManager.MissionIndex);
		Assert.Equal(0, DataModel.PlayerInfo.Exp);

		// Finishing the same star mission earns a star, which moves the index to 1.
		Drive(Race(mission), 1);
		Host.Frames(70);
		Assert.Equal(1, DataModel.ActionsManager.MissionIndex);
		// Booting a new world on the same persistent path shows that the index was saved.
		GameHost.NewWorld(Host.persistentDataPath);
		GameHost.Boot();
		Assert.Equal(1, DataModel.ActionsManager.MissionIndex);
	}

	[Fact]
	public void ActionsProgressByTheirCheckerCompleteOnceShowTheWindowAreSavedAndResetOnANewRace()
	{
		Boot();
		var actions = new[] { Action("finisher", UserActionCheckerType.OneRaceMax, UserActionCategory.Finish, 1), Action("near-misses", UserActionCheckerType.Sum, UserActionCategory.NearMiss, 3), Action("lane", UserActionCheckerType.SumOneRace, UserActionCategory.OncomingLane, 3), Action("points", UserActionCheckerType.SumOneRace, UserActionCategory.Points, 100000) };
		// The four stored actions are loaded the way a save would hold them, as a "userActions"
		// list of each action's Save output.
		DataModel.ActionsManager.Load(new Dictionary<string, object> { { "userActions", actions.Select(a => (object)a.Save()).ToList() } });
		var mission = Mission(Constants.MissionType.Distance, 5, Action("day", UserActionCheckerType.SumOneRace, UserActionCategory.NearMiss, 2));
		var race = Race(mission);
		// Two near misses complete the mission's own action, which needs 2, and that opens the
		// "Mission completed" window.
		race.RegisterNearMiss(1);
		race.RegisterNearMiss(1);
		race.AddTimeOnLane(2.5f);
		var window = Object.FindObjectOfType<AchievementWindow>();
		Assert.Equal("Mission completed", window.titleLabel.text);
		Assert.Equal("Make 2 near misses", window.descriptionLabel.text);
		Assert.True(window.achievementShowable.showed);
		Host.Frames(200);
		Assert.False(window.achievementShowable.showed);
		var saved = GetActions();
		// Progress is expected to read 0 for "finisher", which the race has not finished; 2 for
		// the near-miss sum; 2 for the 2.5 lane seconds; and the race's points.
		Assert.Equal(new[] { 0, 2, 2, (int)race.Points }, saved.Select(a => a.Progress));

		race = Race(mission);
		// On a new race the one-race actions reset to 0 while the running Sum keeps its 2. The
		// mission's action also goes back to in progress.
		Assert.Equal(new[] { 0, 2, 0, 0 }, saved.Select(a => a.Progress));
		Assert.Equal(UserActionStatus.InProgress, mission.userAction[0].Status);
		Assert.Equal(0, mission.userAction[0].Progress);
		// This third near miss reaches the Sum action's requirement of 3 and shows "Achievement
		// unlocked".
		race.RegisterNearMiss(1);
		window = Object.FindObjectOfType<AchievementWindow>();
		Assert.Equal("Achievement unlocked", window.titleLabel.text);
		race.RegisterNearMiss(1);
		DataModel.RaceManager.FinishRace();
		// Only the two actions completed here are reported, each once, in the order they were
		// completed.
		Assert.Equal(new[] { "ReportAchievement finisher", "ReportAchievement near-misses" }, GameAnalyticsEvents.events.FindAll(e => e.StartsWith("ReportAchievement")));

		string path = Host.persistentDataPath;
		GameHost.NewWorld(path);
		GameHost.Boot();
		// After a reload the first two actions stay done and the lane action is still in progress.
		Assert.Equal(new[] { UserActionStatus.Done, UserActionStatus.Done, UserActionStatus.InProgress }, GetActions().Take(3).Select(a => a.Status));
	}

	static List<UserAction> GetActions()
	{
		// Reads the manager's private userActions field. The list is a reference type, so the
		// caller sees the live list, including later resets.
		return (List<UserAction>)typeof(UserActionsManager).GetField("userActions", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(DataModel.ActionsManager);
	}

	[Fact]
	public void BestResultsPerMapAreKeptAndUnsavedUntilTheServerConfirms()
	{
		// The server starts before Boot, and the finally block stops it even when an assertion
		// fails.
		var server = OnlineScene.StartServer();
		try
		{
			Boot();
			server.AnswerErrors = true;
			var mission = Mission(Constants.MissionType.Distance, 1);
			mission.track = RaceMap.CityNight;
			var race = Race(mission);
			race.RegisterNearMiss(1);
			Drive(race, 1);
			var best = DataModel.RaceManager.bestStats[(int)RaceMap.CityNight];
			// Waiting on a condition that is never true simply lets half a second pass for the
			// failed upload.
			OnlineScene.WaitFor(() => false, 0.5f);
			// Even when the server rejects the upload, the best distance is kept locally but
			// marked as unsaved.
			Assert.Equal((float)race.Distance, (float)best.distance);
			Assert.False(best.saved);
			// Only the race's own map entry changes, and other maps stay at zero.
			Assert.Equal(0f, (float)DataModel.RaceManager.bestStats[(int)RaceMap.WinterDay].distance);

			server.AnswerErrors = false;
			mission.kilometers = 0.5f;
			// The shorter second race keeps the first race's longer distance, but its four near
			// misses set the coins, so each stat keeps its own best.
			race = Race(mission);
			race.RegisterNearMiss(4);
			Drive(race, 0.5f);
			Assert.True(OnlineScene.WaitFor(() => best.saved));
			Assert.True(best.distance > race.Distance);
			Assert.Equal((int)race.NearMissMoney, (int)best.coins);
		}
		finally
		{
			server.Stop();
		}
	}
}
