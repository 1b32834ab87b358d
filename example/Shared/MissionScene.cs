// The start menu's mission map and the windows it opens (mission, no level, boosters), and the custom
// race settings menu, built in code as the scene and the prefabs would hold them.
using System.Collections.Generic;
using UnityEngine;
using static GameHost;

public static class MissionScene
{
	// The map: star missions, the extra actions, the pin pool and the generator with its points.
	public static PickGenerator Build()
	{
		// Builds the mission, no-level and booster windows before the map objects that open them.
		RegisterWindows();
		var map = new GameObject("Map");
		// Two star missions, unlocked at player levels 1 and 5 and paying 300 and 600 gold; only
		// the first has cops and a near-miss action with requirement 10.
		map.AddComponent<MissionManager>().starMissions = new List<StarMission>
		{
			new StarMission { minLevel = 1, goldForMission = 300, pickRace = new PickRaceMode { missionType = Constants.MissionType.Distance, kilometers = 10, copsEnabled = true, pursuitLevel = 2, difficultyStars = 2, track = RaceMap.DesertDay, trafficDensity = 80, trafficSpeed = 45, starMission = true, userAction = { Action("NearMiss", 10, UserActionCategory.NearMiss) } } },
			new StarMission { minLevel = 5, goldForMission = 600, pickRace = new PickRaceMode { missionType = Constants.MissionType.TimeTrial, kilometers = 20, time = 125.7f, difficultyStars = 3, track = RaceMap.CityNight, trafficDensity = 80, trafficSpeed = 45, starMission = true } },
		};
		// Extra actions carry a value range (min, easy, hard, max); the oncoming one also sets
		// multiplyByDistance.
		map.AddComponent<MissionAdditional>().additionalActions = new List<MissionAdditionalAction>
		{
			new MissionAdditionalAction { userAction = Action("NearMiss", 0, UserActionCategory.NearMiss), minValue = 5, easyValue = 10, hardValue = 20, maxValue = 30 },
			new MissionAdditionalAction { userAction = Action("Oncoming", 0, UserActionCategory.OncomingLane), minValue = 10, easyValue = 20, hardValue = 30, maxValue = 40, multiplyByDistance = true },
		};
		Add<SpawnPool>(map, "PicksPool");
		var generator = map.AddComponent<PickGenerator>();
		var missions = new List<MissionDescription>();
		// 3 mission types × 2 cop flags give 6 descriptions, ordered FreeRide without then with
		// cops, then Distance, then TimeTrial; the icon name gets " cops" appended, for example
		// "Distance cops", and the description key is the type plus "DescKey", such as
		// "DistanceDescKey".
		foreach (var type in new[] { Constants.MissionType.FreeRide, Constants.MissionType.Distance, Constants.MissionType.TimeTrial })
			foreach (bool cops in new[] { false, true })
				missions.Add(new MissionDescription { type = type, copsEnabled = cops, TitleKey = type.ToString(), DescriptionKey = type + "DescKey", IconTexture = new Texture2D(64, 64) { name = type + (cops ? " cops" : "") } });
		generator.missions = missions.ToArray();
		generator.missionPickPrefab = Pin<MapPickElementMission>("MissionPick");
		generator.randomPickPrefab = Pin<MapPickElementRandom>("RandomPick");
		var points = new List<Transform>();
		// Eight map points on a 4 × 2 grid: x = i % 4, y = i / 4, so i = 5 gives (1, 1, 0) and i =
		// 3 gives (3, 0, 0).
		for (int i = 0; i < 8; i++)
		{
			var point = new GameObject("Point" + i).transform;
			point.parent = map.transform;
			point.position = new Vector3(i % 4, i / 4, 0);
			points.Add(point);
		}
		generator.pointsCloud = points.ToArray();
		return generator;
	}

	static UserAction Action(string id, int requirement, UserActionCategory category)
	{
		// Every action uses the SumOneRace checker, and its description key is the id plus
		// "Mission", for example "NearMissMission".
		return new UserAction { id = id, type = UserActionCheckerType.SumOneRace, category = category, descriptionKey = id + "Mission", requirement = requirement };
	}

	// A pin: its sprite (with the animations) on the root, the description widget and the difficulty stars.
	static GameObject Pin<T>(string name) where T : MapPickElement
	{
		var prefab = Host.NewPrefab(name);
		var pin = prefab.AddComponent<T>();
		pin.meSprite = prefab.AddComponent<UISprite>();
		prefab.AddComponent<Animation>();
		pin.IconTexture = Add<UITexture>(prefab, "Icon");
		pin.ContainerWidget = Add<UIWidget>(prefab, "Description");
		pin.ContainerWidget.gameObject.AddComponent<Animation>();
		// The description widget's StartMissionPick points back at its own pin.
		pin.ContainerWidget.gameObject.AddComponent<StartMissionPick>().mapPick = pin;
		pin.TitleLabel = Add<UILabel>(pin.ContainerWidget.gameObject, "Title");
		pin.DescriptionLabel = Add<UILabel>(pin.ContainerWidget.gameObject, "Text");
		pin.DifficultyLine = Stars(pin.ContainerWidget.gameObject);
		if (pin is MapPickElementRandom random)
			random.ProgressSprite = Add<UISprite>(prefab, "Progress");
		return prefab;
	}

	/// <summary>
	/// Six star sprites named Star0 to Star5 under a "Difficulty" child, stored in order in
	/// line.stars.
	/// </summary>
	static MissionDifficultyLine Stars(GameObject parent)
	{
		var line = Add<MissionDifficultyLine>(parent, "Difficulty");
		line.stars = new GameObject[6];
		for (int i = 0; i < 6; i++)
			line.stars[i] = Add<UISprite>(line.gameObject, "Star" + i).gameObject;
		return line;
	}

	public static void RegisterWindows()
	{
		// Windows here come straight from GameHost.Window by name, so unlike MenuScene's helper,
		// no close button is added.
		var window = Window("SelectMissionWindow");
		var description = window.AddComponent<MissionDescriptionWindow>();
		description.grid = Add<UIGrid>(window, "Grid");
		var rows = description.grid.gameObject;
		description.missionLabel = Add<UILabel>(rows, "Mission");
		description.distanceLabel = Add<UILabel>(rows, "Distance");
		description.timeLabel = Add<UILabel>(rows, "Time");
		// The pursuit row is a "Pursuit" label with a "Stars" child holding CopStarsGuiManager and
		// its five sprites.
		description.pursuitLevel = Add<CopStarsGuiManager>(Add<UILabel>(rows, "Pursuit").gameObject, "Stars");
		description.pursuitLevel.stars = new UISprite[5];
		for (int i = 0; i < 5; i++)
			description.pursuitLevel.stars[i] = Add<UISprite>(description.pursuitLevel.gameObject, "Star" + i);
		// Three labels, Action0 to Action2, for the mission's action descriptions.
		description.missionDescriptions = new[] { Add<UILabel>(rows, "Action0"), Add<UILabel>(rows, "Action1"), Add<UILabel>(rows, "Action2") };
		description.missionDifficulty = Stars(window);
		// StartRaceButton and StartMissionRaceButton share the "Start" object, and the texture
		// goes on it too.
		var start = Add<StartRaceButton>(window, "Start").gameObject.AddComponent<StartMissionRaceButton>();
		start.texture = start.gameObject.AddComponent<UITexture>();
		start.mapTextures = new Texture[6];
		// Six map textures, each named by casting its index to RaceMap, so mapTextures[i] carries
		// the name of RaceMap value i.
		for (int i = 0; i < 6; i++)
			start.mapTextures[i] = new Texture2D(256, 128) { name = ((RaceMap)i).ToString() };

		var noLevel = Window("NoLevelWindow");
		noLevel.AddComponent<WindowNoLevel>().label = Add<UILabel>(noLevel, "Text");
		// The menu booster window and the in-race booster window are built identically.
		foreach (string type in new[] { "BoosterWindows", "BoosterIngameWindow" })
		{
			var boosters = Window(type);
			var manager = boosters.AddComponent<RaceComboManager>();
			manager.boosters = new SelectBooster[3];
			// Three SelectBooster children, one for each of BoosterType 0 to 2; each is named
			// after its type and keeps its own sprite.
			for (int i = 0; i < 3; i++)
			{
				manager.boosters[i] = Add<SelectBooster>(boosters, ((BoosterType)i).ToString());
				manager.boosters[i].type = (BoosterType)i;
				manager.boosters[i].me = manager.boosters[i].gameObject.AddComponent<UISprite>();
			}
			// The start button gets this window's manager, so each window's button reads its own
			// boosters.
			Add<SimpleStartRaceButton>(boosters, "Start").raceComboManager = manager;
		}
	}

	// The custom race settings menu: the race values with their toggles, and one value for each extra action.
	public static GameObject SettingsMenu()
	{
		var menu = new GameObject("CustomRace");
		// The menu stays inactive while Set fills its fields and becomes active only at the end,
		// so Awake and OnEnable on its scripts see the filled fields.
		menu.SetActive(false);
		var settings = menu.AddComponent<EldenexSettings>();
		foreach (string field in new[] { "distance", "time", "trafficDensity", "trafficSpeed", "copsStars" })
			Set(settings, field, Number(menu, field));
		settings.cops = Add<UIToggle>(menu, "Cops");
		settings.freeRide = Add<UIToggle>(menu, "FreeRide");
		settings.timeTrial = Add<UIToggle>(menu, "TimeTrial");
		settings.distanceToggle = Add<UIToggle>(menu, "Distance");
		var actions = menu.AddComponent<EldenexSettingsActions>();
		actions.numberToggles = new List<NumberToggle>();
		for (int i = 0; i < 2; i++)
			actions.numberToggles.Add(new NumberToggle { toggle = Add<UIToggle>(menu, "Action" + i), floatView = Number(menu, "ActionValue" + i) });
		menu.SetActive(true);
		return menu;
	}

	/// <summary>
	/// A FloatView child with its own UILabel and a maxValue of 1000, starting at Value 0.
	/// </summary>
	static FloatView Number(GameObject parent, string name)
	{
		var view = Add<FloatView>(parent, name);
		Set(view, "label", view.gameObject.AddComponent<UILabel>());
		Set(view, "maxValue", 1000f);
		view.Value = 0;
		return view;
	}
}
