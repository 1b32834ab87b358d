// The finish window (rows, stars, gold and points counters, experience bar, doubling by video,
// restart) and what the race scene holds for the finish (the level table, the finish camera, the
// achievement window), built in code as the prefab and the scene would hold them.
using System.Collections.Generic;
using UnityEngine;
using static GameHost;

public static class FinishScene
{
	// The experience each level starts at, by level.
	public static readonly int[] LevelExp = { 0, 0, 200, 600, 1200, 2000, 3000, 4500, 6500, 9000 };

	// Registers the finish window and has each race scene built with the finish's objects (after
	// each GameHost.NewWorld and RaceScene.Register).
	public static void Register()
	{
		RegisterWindow();
		// Extra holds one callback, so a later assignment replaces this one.
		RaceScene.Extra = AddToRace;
	}

	// The mission's HUD (distance, time trial timer, pursuit stars), the level table, the finish
	// camera and the achievement window.
	static void AddToRace(GameObject root)
	{
		// "Mission" holds the HUD, the level table, the cameras and the achievement window, all
		// under the race root.
		var hud = Add<Transform>(root, "Mission").gameObject;
		var mode = hud.AddComponent<RaceMode>();
		mode.root = Add<Transform>(hud, "Panel").gameObject;
		mode.distanceGUI = Add<UILabel>(mode.root, "Distance");
		mode.distanceSlider = Add<UISlider>(mode.root, "DistanceBar");
		mode.copSlider = Add<UISlider>(mode.root, "CopBar");
		mode.trialTimer = Add<TimeTrialTimer>(mode.root, "Timer");
		mode.trialTimer.TimerLabel = mode.trialTimer.gameObject.AddComponent<UILabel>();
		mode.copsManager = Add<CopStarsGuiManager>(mode.root, "Pursuit");
		// Five pursuit stars, each a child sprite.
		mode.copsManager.stars = new UISprite[5];
		for (int i = 0; i < 5; i++)
			mode.copsManager.stars[i] = Add<UISprite>(mode.copsManager.gameObject, "Star" + i);

		var levels = new List<UserLevel>();
		for (int i = 0; i < LevelExp.Length; i++)
			levels.Add(new UserLevel { level = i, exp = LevelExp[i] });
		// "levels" is a private field, set through reflection; the name has to match the field's
		// exactly.
		Set(hud.AddComponent<LevelManager>(), "levels", levels);
		var cameras = hud.AddComponent<FinishCameraEnabler>();
		// The race camera is the one to switch off; the finish camera starts disabled.
		cameras.disableCamera = RaceScene.Camera.GetComponent<Camera>();
		cameras.enableCamera = Add<Camera>(hud, "FinishCamera");
		cameras.enableCamera.enabled = false;
		var achievement = Add<AchievementWindow>(hud, "AchievementWindow");
		achievement.titleLabel = Add<UILabel>(achievement.gameObject, "Title");
		achievement.descriptionLabel = Add<UILabel>(achievement.gameObject, "Description");
		achievement.achievementShowable = Add<Showable>(achievement.gameObject, "Panel");
		achievement.achievementShowable.showGO = Add<Transform>(achievement.gameObject, "Shown").gameObject;
		achievement.achievementShowable.hideGO = Add<Transform>(achievement.gameObject, "Hidden").gameObject;
		// The hidden position sits 2 above the shown one, at the origin; HideImmediate starts the
		// window hidden.
		achievement.achievementShowable.hideGO.transform.position = new Vector3(0, 2, 0);
		achievement.achievementShowable.HideImmediate();
	}

	static void RegisterWindow()
	{
		// Registered as the prefab for "Windows/FinishGame".
		var window = GameHost.Window("FinishGame");
		window.AddComponent<UIPanel>();

		var manager = window.AddComponent<FinishWindowManager>();
		manager.Title = Add<UILabel>(window, "Title");
		// Three finish stars; FinishSession counts those whose sprite is "Star".
		manager.stars = new UISprite[3];
		for (int i = 0; i < 3; i++)
			manager.stars[i] = Add<UISprite>(window, "Star" + i);
		manager.background = Add<UISprite>(window, "Background").transform;
		manager.soundSource = window.AddComponent<AudioSource>();
		manager.StarVfx = Host.NewPrefab("StarVfx");
		manager.LevelUpVfx = Add<Transform>(window, "LevelUpVfx").gameObject;
		// The level-up effect starts inactive.
		manager.LevelUpVfx.SetActive(false);
		manager.LevelUpManager = Add<LevelUpGUI>(window, "Level");
		manager.LevelUpManager.label = manager.LevelUpManager.gameObject.AddComponent<UILabel>();
		manager.LevelUpManager.slider = Add<UISlider>(manager.LevelUpManager.gameObject, "Bar");

		var stars = window.AddComponent<SuccessFinishVisual>();
		stars.finishManager = manager;
		stars.flagCamera = Add<Camera>(window, "FlagCamera");
		// The flag camera and flag start off.
		stars.flagCamera.enabled = false;
		stars.flagObject = Add<Transform>(window, "Flag").gameObject;
		stars.flagObject.SetActive(false);
		var counters = window.AddComponent<AnimationMultipleLabels>();
		counters.moneyCounter = Counter(window, "Gold");
		counters.pointsCounter = Counter(window, "Points");
		// The sequence runs stars, then the gold and points counters, then experience.
		window.AddComponent<AnimationSequence>().animations = new IAnimation[] { stars, counters, window.AddComponent<AnimationAddExp>() };

		var rows = Add<DynamicScrollView>(window, "Rows");
		rows.grid = rows.gameObject.AddComponent<UIGrid>();
		// Rows are built when the view starts, through GameFinishScrollDelegate, each from the
		// prefab below.
		rows.initOnStart = true;
		var list = rows.gameObject.AddComponent<GameFinishScrollDelegate>();
		rows.scrollDelegate = list;
		list.prefab = Host.NewPrefab("FinishRow").AddComponent<ScrollItemPropertyView>();
		list.prefab.captionLabel = Add<UILabel>(list.prefab.gameObject, "Caption");
		list.prefab.valueLabel = Add<UILabel>(list.prefab.gameObject, "Value");
		list.prefab.moneyLabel = Add<UILabel>(list.prefab.gameObject, "Money");
		// moneyGO is the money label's own object, so hiding it hides the money, and Rows then
		// gives null for that row.
		list.prefab.moneyGO = list.prefab.moneyLabel.gameObject;
		list.restartGO = Add<StartRaceButton>(window, "Restart").gameObject;
		// The restart button has reload set.
		list.restartGO.GetComponent<StartRaceButton>().reload = true;

		// The doubling button is wired to the same list, scroll view and counters, so it can
		// change the rows and counters already shown.
		var twice = Add<DoublePointsFinishGame>(window, "DoubleByVideo");
		twice.finishScrollDelegate = list;
		twice.scrollView = rows;
		twice.animationLabels = counters;
	}

	/// <summary>
	/// A label with a LabelCounter on the same object, pointed back at that label.
	/// </summary>
	static LabelCounter Counter(GameObject window, string name)
	{
		var label = Add<UILabel>(window, name);
		var counter = label.gameObject.AddComponent<LabelCounter>();
		counter.label = label;
		return counter;
	}

	// The window's rows as they stand: caption, value and money (null where hidden).
	public static List<string[]> Rows()
	{
		var rows = new List<string[]>();
		// FindObjectOfType returns a single scroll view, so this reads the rows of the one it
		// finds.
		foreach (var item in Object.FindObjectOfType<DynamicScrollView>().currentItems)
		{
			var row = item.GetComponent<ScrollItemPropertyView>();
			rows.Add(new[] { row.captionLabel.text, row.valueLabel.text, row.moneyGO.activeSelf ? row.moneyLabel.text : null });
		}
		return rows;
	}
}
