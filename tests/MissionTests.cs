/*
 * Covers the mission map and the path from a pin to a race. Map boots a new world and clears the
 * static custom mission so that random draws use default rules. It then builds the map and runs a
 * frame. Pins finds every map pin, and Last reads a component on the top window.
 * PickGenerator.used holds the points pins occupy, and the checks on pin count, timers and freed
 * points read it directly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests
{
	static PickGenerator Map()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		PickRaceMode.createdRandom = null;
		var map = MissionScene.Build();
		Host.Frame();
		return map;
	}

	static MapPickElement[] Pins()
	{
		return Object.FindObjectsOfType(typeof(MapPickElement)).Cast<MapPickElement>().ToArray();
	}

	static T Last<T>() where T : Component
	{
		return ME.Windows.GetLastWindow().GetComponent<T>();
	}

	[Fact]
	public void MapShowsTheStarPinAndRandomPinsAtFreePointsUpToMaxPicks()
	{
		var map = Map();
		var pins = Pins();
		// At the start the map holds three pins, one of them the current star mission's pin.
		Assert.Equal(3, pins.Length);
		var star = Assert.Single(pins.OfType<MapPickElementMission>());
		Assert.Same(MissionManager.CurrentMission.pickRace, star.pickRaceMode);
		Assert.Equal("Distance", star.TitleLabel.text);
		Assert.Equal(2, star.DifficultyLine.stars.Count(s => s.activeSelf));

		// After 330 frames the map has filled to maxPicks pins, each on a different point and
		// drawn at that point. It stays at maxPicks afterwards.
		Host.Frames(330);
		pins = Pins();
		Assert.Equal(map.maxPicks, pins.Length);
		Assert.Equal(pins.Length, pins.Select(p => p.point).Distinct().Count());
		Assert.All(pins, p => Assert.Equal(p.point.position, p.meSprite.transform.position));
		Host.Frames(120);
		Assert.Equal(map.maxPicks, Pins().Length);
	}

	[Fact]
	public void RandomPinCountsDownThenDisappearsAndFreesItsPoint()
	{
		var map = Map();
		// The pin with the shortest life goes first, while the map is full.
		var pin = Pins().OfType<MapPickElementRandom>().OrderBy(p => p.ProgressSprite.fillAmount * p.timeToDisappear).First();
		float fill = pin.ProgressSprite.fillAmount;
		// Pin life in frames is fill times timeToDisappear seconds times 60. For example, a fill
		// of 0.5 and 10 s gives 300 frames.
		int life = (int)(fill * pin.timeToDisappear * 60);
		Host.Frames(life / 2);
		Assert.InRange(pin.ProgressSprite.fillAmount, fill / 2 - 0.01f, fill / 2 + 0.01f);
		Assert.Contains(PickGenerator.used, p => p == pin.point);

		// The life-- bound stops the loop 10 frames past the expected life, so it cannot run
		// forever.
		while (!pin.meSprite.animation.IsPlaying("pickDown") && life-- > -10)
			Host.Frame();
		Assert.DoesNotContain(PickGenerator.used, p => p == pin.point);
		// The pin frees its point as soon as it starts going down, so one point is empty.
		Assert.Equal(map.maxPicks - 1, PickGenerator.used.Count);
		// The freed place takes the next pin.
		Host.Frame();
		Assert.Equal(map.maxPicks, PickGenerator.used.Count);
	}

	[Fact]
	public void ClickingAPinOpensTheMissionWindow()
	{
		Map();
		var star = Pins().OfType<MapPickElementMission>().Single();
		star.ContainerWidget.gameObject.SendMessage("OnClick");
		var window = Last<MissionDescriptionWindow>();
		// Clicking the pin makes its mission the one the next race uses.
		Assert.Same(star.pickRaceMode, Race.pickRaceMode);
		Assert.Equal("Distance", window.missionLabel.text);
		Assert.Equal("Distance: 10.00 km", window.distanceLabel.text);
		Assert.False(window.timeLabel.gameObject.activeSelf);
		Assert.Equal(2, window.pursuitLevel.stars.Count(s => s.gameObject.activeSelf));
		Assert.Equal("Mission: [bbffff]Make 10 near misses", window.missionDescriptions[0].text);
		Assert.False(window.missionDescriptions[1].gameObject.activeSelf);
		Assert.Equal(2, window.missionDifficulty.stars.Count(s => s.activeSelf));
	}

	[Fact]
	public void StarMissionAboveThePlayersLevelOpensTheNoLevelWindow()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		// Past the last star mission the last one stays.
		DataModel.ActionsManager.IncreaseMission();
		DataModel.ActionsManager.IncreaseMission();
		MissionScene.Build();
		Host.Frame();
		var star = Pins().OfType<MapPickElementMission>().Single();
		star.gameObject.SendMessage("OnClick");
		Assert.Equal("You need level 5", Last<WindowNoLevel>().label.text);
		// A blocked click does not select the mission.
		Assert.NotSame(star.pickRaceMode, Race.pickRaceMode);

		DataModel.PlayerInfo.Level = 5;
		star.gameObject.SendMessage("OnClick");
		var window = Last<MissionDescriptionWindow>();
		Assert.Equal("Time Trial", window.missionLabel.text);
		Assert.Equal("Distance: 20.00 km", window.distanceLabel.text);
		Assert.Equal("Time: 2:05", window.timeLabel.text);
		Assert.False(window.pursuitLevel.transform.parent.gameObject.activeSelf);
	}

	[Fact]
	public void RandomMissionsAreDrawnAsCreateRandomSays()
	{
		Map();
		var types = new System.Collections.Generic.HashSet<string>();
		for (int i = 0; i < 2000; i++)
		{
			var race = PickRaceMode.CreateRandom();
			types.Add(race.missionType + " " + race.copsEnabled + " " + race.track);
			// Over 2000 draws every value has to stay in its range.
			Assert.InRange(race.kilometers, 5, 42);
			Assert.InRange(race.pursuitLevel, 1, 5);
			if (race.missionType != Constants.MissionType.TimeTrial)
			{
				Assert.InRange(race.difficultyStars, 2, 6);
				Assert.Equal(0f, race.time);
			}
			else
			{
				// The default car's rank gives no weight to 5 and 6 stars.
				Assert.InRange(race.difficultyStars, 1, 4);
				// Time is the table value for the star count times the distance. For example, 2
				// stars and 10 km give 9 × 10 = 90.
				Assert.Equal(new float[] { 16, 11, 9, 7, 6, 4, 3 }[race.difficultyStars] * race.kilometers, race.time);
			}
			// Star counts fall into bands: up to 2 is band 0, 3 or 4 is band 1, and more is band
			// 2.
			int band = race.difficultyStars <= 2 ? 0 : race.difficultyStars <= 4 ? 1 : 2;
			Assert.Equal(2, race.userAction.Count);
			// The first action's requirement grows with the band, for example 10 to 19 in band 1.
			// The second action is checked per kilometre, with a small allowance below the lower
			// end.
			Assert.InRange(race.userAction[0].requirement, 5 + 5 * band, 9 + 10 * band);
			Assert.InRange(race.userAction[1].requirement / race.kilometers, 10 + 10 * band - 0.2f, 20 + 10 * band);
		}
		Assert.DoesNotContain(types, t => t.StartsWith("Time "));
		// The count is 3 mission types times 2 cop settings times 6 tracks, so every combination
		// must appear.
		Assert.Equal(3 * 2 * 6, types.Count);
	}

	[Fact]
	public void CustomRaceSettingsAreSavedRestoredAndUsedForTheNextRandomMission()
	{
		Map();
		var menu = MissionScene.SettingsMenu();
		var settings = menu.GetComponent<EldenexSettings>();
		// Finds a menu child by name and returns its number field.
		FloatView Number(GameObject m, string name) => m.transform.Find(name).GetComponent<FloatView>();
		Number(menu, "distance").Value = 12;
		Number(menu, "time").Value = 90;
		Number(menu, "copsStars").Value = 3;
		Number(menu, "trafficDensity").Value = 50.5f;
		Number(menu, "trafficSpeed").Value = 60;
		Number(menu, "ActionValue0").Value = 7;
		settings.timeTrial.value = true;
		settings.cops.value = true;
		// Destroying the menu applies the settings to createdRandom once a frame has run.
		Object.Destroy(menu);
		Host.Frame();

		var custom = PickRaceMode.createdRandom;
		Assert.Equal(Constants.MissionType.TimeTrial, custom.missionType);
		Assert.Equal(new[] { 12f, 90, 3, 50.5f, 60 }, new[] { custom.kilometers, custom.time, custom.pursuitLevel, custom.trafficDensity, custom.trafficSpeed });
		Assert.True(custom.copsEnabled);
		// The first random action takes its requirement from ActionValue0.
		Assert.Equal(7, PickRaceMode.CreateRandom().userAction[0].requirement);

		// A newly opened menu shows the values saved before.
		menu = MissionScene.SettingsMenu();
		Assert.Equal(12, Number(menu, "distance").Value);
		Assert.Equal(3, Number(menu, "copsStars").Value);
		Assert.Equal(50.5f, Number(menu, "trafficDensity").Value);
		Assert.Equal(7, Number(menu, "ActionValue0").Value);
		Assert.True(menu.GetComponent<EldenexSettings>().cops.value);

		Host.Frames(150);
		// After 150 frames, the newest random pin carries the custom mission itself.
		Assert.Same(custom, Pins().OfType<MapPickElementRandom>().Last().pickRaceMode);
		Assert.Equal("Time Trial", Pins().OfType<MapPickElementRandom>().Last().TitleLabel.text);

		// Hidden and shown again, the menu keeps and applies what was set since.
		Number(menu, "distance").Value = 20;
		Number(menu, "ActionValue0").Value = 9;
		menu.SetActive(false);
		menu.SetActive(true);
		Assert.Equal(new[] { 20f, 9 }, new[] { Number(menu, "distance").Value, Number(menu, "ActionValue0").Value });
		Assert.Equal(20f, PickRaceMode.createdRandom.kilometers);
		Assert.Equal(9, PickRaceMode.CreateRandom().userAction[0].requirement);
	}

	[Fact]
	public void StartingTheMissionWithAVideoBoosterStartsTheRaceOnItsMap()
	{
		Map();
		var star = Pins().OfType<MapPickElementMission>().Single();
		star.gameObject.SendMessage("OnClick");
		Host.Frame();
		var start = Last<MissionDescriptionWindow>().GetComponentInChildren<StartMissionRaceButton>();
		// The start button's picture shows the mission's map.
		Assert.Equal("DesertDay", start.texture.mainTexture.name);
		start.gameObject.SendMessage("OnClick");
		var boosters = Last<RaceComboManager>();
		Assert.Equal("BoosterWindows(Clone)", boosters.name);
		Host.Frame();

		int videos = VideoManager.watchedVideos;
		// Clicking a booster watches a video and lights the booster fully.
		boosters.boosters[0].gameObject.SendMessage("OnClick");
		Assert.Equal(videos + 1, VideoManager.watchedVideos);
		Assert.Equal(1f, boosters.boosters[0].me.alpha);
		boosters.GetComponentInChildren<SimpleStartRaceButton>().gameObject.SendMessage("OnClick");

		var race = DataModel.RaceManager.CurrentRace;
		Assert.Equal(RaceState.Playing, race.Status);
		// The doubled health applies only to this race's combos, and the player's own combos stay
		// at 1.
		Assert.Equal(new[] { 2f, 1, 1 }, new[] { Race.raceCombos.healthBonus, Race.raceCombos.goldBonus, Race.raceCombos.pointsBonus });
		Assert.Equal(1f, DataModel.PlayerInfo.raceCombos.healthBonus);
		Assert.Equal(race.car.Health * 2, race.StartingHealth);
		Assert.Same(star.pickRaceMode, Race.pickRaceMode);
		Assert.Equal("Desert_DAY", Application.loadedLevelName);
	}

	[Fact]
	public void InARaceTheIngameBoostersOpenAndWithoutVideoTheRaceStartsAtOnce()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		MissionScene.RegisterWindows();
		// The level is loaded by hand here, since the restart button reloads into the current
		// level.
		Application.LoadLevel("City_NIGHT");
		var restart = new GameObject("Restart").AddComponent<StartRaceButton>();
		restart.reload = true;
		restart.gameObject.SendMessage("OnClick");
		Assert.Equal("BoosterIngameWindow(Clone)", Last<RaceComboManager>().name);
		// With a video available, restart first opens the in-game booster window and starts no
		// race.
		Assert.Null(DataModel.RaceManager.CurrentRace);

		VideoManager.videoAvailable = false;
		try
		{
			restart.gameObject.SendMessage("OnClick");
		}
		finally
		{
			// The finally block puts video availability back even if the click throws.
			VideoManager.videoAvailable = true;
		}
		// Without a video the race starts at once, with no bonus and no window, in the level
		// already loaded.
		Assert.NotNull(DataModel.RaceManager.CurrentRace);
		Assert.Equal(1f, Race.raceCombos.healthBonus);
		Assert.Null(ME.Windows.GetLastWindow());
		Assert.Equal("City_NIGHT", Application.loadedLevelName);
	}
}
