/*
 * Drives the main menu, the in-race back key, options, the store and free plays, each test in a
 * fresh world. Menu boots the world, zeroes two static race counters and builds the menu, then
 * runs one frame so its components start. Back presses and releases Escape and then runs a frame,
 * so the key is handled once. Last names the top window, and Click sends OnClick to one of that
 * window's children and runs a frame. Races starts races through StartRaceButton to raise the race
 * counters.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using ME;
using UnityEngine;
using Xunit;

public class MenuTests
{
	static MenuScene Menu()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		// These counters are static, so races from earlier tests would otherwise count toward the
		// name and VIP prompts.
		ChangePlayerName.racesCount = 0;
		VipWindowController.racesCount = 0;
		MenuScene.RegisterWindows();
		MenuScene menu = MenuScene.Build();
		Host.Frame();
		return menu;
	}

	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		Host.ReleaseKey(KeyCode.Escape);
		Host.Frame();
	}

	static string Last()
	{
		Window window = Windows.GetLastWindow();
		// Unity adds "(Clone)" to instantiated windows, so it is removed to compare against prefab
		// names.
		return window == null ? null : window.name.Replace("(Clone)", "");
	}

	static void Click(string child)
	{
		Windows.GetLastWindow().transform.Find(child).SendMessage("OnClick");
		Host.Frame();
	}

	static void Races(int count)
	{
		// A fresh combo set, a blank mode and a scene name give StartRace what it needs to start.
		Race.raceCombos = new RaceCombos();
		Race.pickRaceMode = new PickRaceMode();
		Loading.sceneName = "Desert_DAY";
		for (int i = 0; i < count; i++)
			StartRaceButton.StartRace();
		Host.Frame();
	}

	static void Start<T>() where T : Component
	{
		// The frame after the component is added lets its start-up logic run and possibly open a
		// window.
		new GameObject(typeof(T).Name).AddComponent<T>();
		Host.Frame();
	}

	[Fact]
	public void ButtonsAndTheBackKeyOpenAndCloseWindowsInTheMainMenu()
	{
		MenuScene menu = Menu();
		menu.nameButton.SendMessage("OnClick");
		Assert.Equal("PlayerNameWindow", Last());
		Back();
		Assert.Null(Last());
		// With no window open, the back key opens the exit prompt.
		Back();
		Assert.Equal("ExitWindow", Last());
		Click("Close");
		Assert.Null(Last());
		GameObject shade = new GameObject("Shade");
		// The object starts inactive, so tbTap is assigned before the HideLastWindow component's
		// start-up code runs on activation.
		shade.SetActive(false);
		shade.AddComponent<HideLastWindow>().tbTap = shade.AddComponent<TBTap>();
		shade.SetActive(true);
		Back();
		// Tapping the shade closes the exit prompt that the back key opened just before.
		FingerGestures.HostTap(shade);
		Assert.Null(Last());
		Back();
		Click("Quit");
		Assert.True(Host.QuitCalled);
	}

	[Fact]
	public void BackKeyInTheCarShopClosesTheWindowOrPressesTheBackButton()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		MenuScene.RegisterWindows();
		var backButton = new GameObject("Back").AddComponent<LoadLevelOnClick>();
		backButton.levelName = "StartMenu";
		// The back-key component is given the StartMenu button as its backButton.
		GameHost.Set(new GameObject("BackKey").AddComponent<CarShopBackButton>(), "backButton", backButton.gameObject);
		Windows.Show(Windows.WindowType.OkWindow);
		// An open window takes the first back press and closes without loading a level.
		Back();
		Assert.Null(Last());
		Assert.Equal("", Application.loadedLevelName);
		Back();
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyAndThePauseWindowPauseAndResumeTheGameAndItsRecording()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		MenuScene.RegisterWindows();
		// Recording is enabled so that pausing can be checked to pause the recording too.
		Constants.Default.RECORDREPLAY = true;
		Races(1);
		GameHost.Set(new GameObject("BackKey").AddComponent<GameBackButton>(), "backButton", new GameObject("Pause").AddComponent<PauseFingerDown>());
		Back();
		Assert.Equal(RaceState.Paused, DataModel.RaceManager.CurrentRace.Status);
		Assert.Equal("GamePause", Last());
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Everyplay.IsPaused());
		Back();
		Assert.Equal(RaceState.Playing, DataModel.RaceManager.CurrentRace.Status);
		Assert.Null(Last());
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Everyplay.IsPaused());
		// The third back press pauses the game again, and Resume has the same effect as the back
		// key.
		Back();
		Click("Resume");
		Assert.Equal(RaceState.Playing, DataModel.RaceManager.CurrentRace.Status);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(Everyplay.IsPaused());
	}

	[Fact]
	public void BackKeyInAWreckedRaceEndsItWithTheFinishWindow()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		// The finish window needs a UIPanel in this world before it can open.
		GameHost.Window("FinishGame").AddComponent<UIPanel>();
		Races(1);
		new GameObject("Fade").AddComponent<FadeOutGUI>().cover = new GameObject("Cover").AddComponent<UISprite>();
		Showable Panel(string name)
		{
			Showable panel = new GameObject(name).AddComponent<Showable>();
			panel.showGO = panel.hideGO = new GameObject(name + "Place");
			return panel;
		}
		ReviveManager revive = new GameObject("Crash").AddComponent<ReviveManager>();
		revive.reviveFreeGO = Panel("Free");
		revive.reviveGoldGO = Panel("Gold");
		revive.AbortRaceGO = Panel("Abort");
		new GameObject("BackKey").AddComponent<GameBackButton>();
		DataModel.RaceManager.CurrentRace.Kill();
		revive.Show();
		// On a wrecked race, back ends the race with the finish window and hides the abort panel.
		Back();
		Assert.Equal("FinishGame", Last());
		Assert.False(revive.AbortRaceGO.gameObject.activeSelf);
	}

	[Fact]
	public void WaiterKeepsOneWaitWindowAndOneOkWindow()
	{
		Menu();
		GUIWaiter.Instance.ShowLoading();
		GUIWaiter.Instance.ShowLoading();
		// Repeated calls reuse the open window, so only one is created.
		Assert.Equal(1, Windows.GetCountCreated());
		GUIWaiter.Instance.ShowDialog();
		GUIWaiter.Instance.ShowDialog();
		Assert.Equal("OkWindow", Last());
		Assert.Equal(1, Windows.GetCountCreated());
		GUIWaiter.Instance.CloseDialog();
		Assert.Null(Last());
	}

	[Fact]
	public void NameFieldShowsAndSavesTheName()
	{
		MenuScene menu = Menu();
		var server = OnlineScene.StartServer();
		try
		{
			Assert.Equal("Player", menu.nameLabel.text);
			menu.nameButton.SendMessage("OnClick");
			Host.Frame();
			Transform field = Windows.GetLastWindow().transform.Find("Name");
			Assert.Equal("Player", field.GetComponent<UIInput>().value);
			// An empty submission leaves the name unchanged, and a non-empty one is also written
			// into the saved player JSON.
			field.SendMessage("SubmitFinished", "");
			Assert.Equal("Player", DataModel.PlayerInfo.PlayerName);
			field.SendMessage("SubmitFinished", "Racer");
			Assert.Equal("Racer", DataModel.PlayerInfo.PlayerName);
			Assert.Contains("\"Racer\"", PlayerPrefs.GetString(DataModel.PlayerInfo.keyToSave));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void NamePromptFromTheFourthRaceUntilNeverIsPressed()
	{
		Menu();
		// Two races do not prompt for a name yet, but one more does.
		Races(2);
		Start<ChangePlayerName>();
		Assert.Null(Last());
		Races(1);
		Start<ChangePlayerName>();
		Assert.Equal("PlayerNameWindow", Last());
		// Once "Never" is pressed, later starts open no prompt.
		Click("Never");
		Click("Close");
		Start<ChangePlayerName>();
		Assert.Null(Last());
	}

	[Fact]
	public void VolumeStepsOfATenthStayWithin0And1AndAreSaved()
	{
		MenuScene menu = Menu();
		menu.options.SetActive(true);
		for (int i = 0; i < 12; i++)
			menu.music.OnClickMinusMusic();
		menu.music.OnClickPlusMusic();
		// Floats are compared to four places because tenths do not add up exactly.
		Assert.Equal(0.1f, MasterAudio.PlaylistMasterVolume, 4);
		Assert.Equal(0.1f, PlayerPrefs.GetFloat("music_volume"), 4);
		for (int i = 0; i < 12; i++)
			menu.music.OnClickPlusSound();
		menu.music.OnClickMinusSound();
		Assert.Equal(0.9f, MasterAudio.MasterVolumeLevel, 4);
		Assert.Equal(0.9f, NGUITools.soundVolume, 4);
		Assert.Equal(0.9f, PlayerPrefs.GetFloat("sound_volume"), 4);
	}

	[Fact]
	public void SensitivityIsSavedAndUsedByTheTiltAndKeyControls()
	{
		MenuScene menu = Menu();
		menu.options.SetActive(true);
		for (int i = 0; i < 6; i++)
			menu.sensitivity.OnClickPlus();
		// Six steps reach the top value of 1, and that value is saved.
		Assert.Equal(1f, PlayerPrefs.GetFloat("control_sensitivity"), 4);
		Host.acceleration = new Vector3(0.5f, 0, 0);
		var controls = new GameObject("Controls");
		controls.AddComponent<AccControll>();
		KeysControll keys = controls.AddComponent<KeysControll>();
		Host.Frame();
		Assert.Equal(3.8f, keys.strength, 4);
		Assert.Equal(0.5f * 3f / 60f * 2f, LocalPlayer.instance.userInput.SteerInput, 4);
	}

	[Fact]
	public void ReplayOptionIsHiddenWithoutRecording()
	{
		Constants.Default.RECORDREPLAY = true;
		MenuScene menu = Menu();
		// Recording is reported as unsupported only while the options open, and the static is
		// restored right after.
		Everyplay.recordingSupported = false;
		menu.options.SetActive(true);
		Host.Frame();
		Everyplay.recordingSupported = true;
		Assert.False(menu.replay.toHide.activeSelf);
		Assert.False(Constants.Default.RECORDREPLAY);
		// The flag is restored because it is static and other tests expect it on.
		Constants.Default.RECORDREPLAY = true;
	}

	[Fact]
	public void FreeGoldByVideoAddsFiveHundredAndTheGoldLabelFollows()
	{
		MenuScene menu = Menu();
		// A new player starts with 500 gold, and one video adds another 500.
		Assert.Equal("500", menu.goldLabel.text);
		menu.freeGold.SendMessage("OnClick");
		Assert.Equal(1000, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("1000", menu.goldLabel.text);
	}

	[Fact]
	public void VipWindowAfterEnoughRacesOnlyForPlayersWhoNeverPaid()
	{
		Menu();
		// Four races are not enough for the VIP window.
		Races(4);
		Start<VipWindowController>();
		Assert.Null(Last());
		Races(6);
		DataModel.PlayerInfo.PaidOnce = true;
		// After ten races, a player who has paid gets no window. An unpaid player does, and the
		// counter goes back to 0.
		Start<VipWindowController>();
		Assert.Null(Last());
		DataModel.PlayerInfo.PaidOnce = false;
		Start<VipWindowController>();
		Assert.Equal("VipWindow", Last());
		Assert.Equal(0, VipWindowController.racesCount);
	}

	[Fact]
	public void CoinPurchaseGrantsGoldOnlyWhenPaid()
	{
		MenuScene menu = Menu();
		menu.buyGold.SendMessage("OnClick");
		// A failed purchase leaves the gold and the paid flag unchanged.
		Assert.Equal(500, (int)DataModel.PlayerInfo.Gold);
		Assert.False(DataModel.PlayerInfo.PaidOnce);
		// The next payment is set to succeed, which adds 5000 gold and marks the player as having
		// paid.
		Unibiller.HostPayNext(true);
		menu.buyGold.SendMessage("OnClick");
		Assert.Equal(5500, (int)DataModel.PlayerInfo.Gold);
		Assert.True(DataModel.PlayerInfo.PaidOnce);
	}

	[Fact]
	public void SocialRateMailAndUrlButtons()
	{
		MenuScene menu = Menu();
		menu.login.SendMessage("OnClick");
		Assert.True(SocialPlayer.IsLogined);
		int shown = SocialPlayer.achievementsShown;
		menu.achievements.SendMessage("OnClick");
		Assert.Equal(shown + 1, SocialPlayer.achievementsShown);
		menu.rate.SendMessage("OnClick");
		menu.mail.SendMessage("OnClick");
		menu.site.SendMessage("OnClick");
		// Rate, mail and site open their addresses in click order. The mail body carries the
		// player's UID and the device name.
		Assert.Equal("market://details?id=example.studio.racer", Host.OpenedUrls[0]);
		Assert.StartsWith("mailto:support@studio.example?subject=Support%20request&body=Player%20ID%3A%20" + DataModel.PlayerInfo.UID, Host.OpenedUrls[1]);
		Assert.Contains("Device%3A%20Generic%20Device", Host.OpenedUrls[1]);
		Assert.Equal("https://studio.example", Host.OpenedUrls[2]);
		Host.platform = RuntimePlatform.IPhonePlayer;
		// The menu is rebuilt on the iPhone platform, and the platform is set back right away. The
		// login and achievements buttons stay hidden there.
		menu = MenuScene.Build();
		Host.Frame();
		Host.platform = RuntimePlatform.Android;
		Assert.False(menu.login.gameObject.activeSelf);
		Assert.False(menu.achievements.gameObject.activeSelf);
	}

	[Fact]
	public void ReplayIsTaggedAndStoppedAtTheFinishAndTheLastOnePlayed()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		Constants.Default.RECORDREPLAY = true;
		Races(1);
		Assert.True(Everyplay.IsRecording());
		// Creating the finish delegate stops the recording and tags it with the player's name.
		new GameObject("Finish").AddComponent<GameFinishScrollDelegate>();
		Assert.False(Everyplay.IsRecording());
		Assert.Equal("Player", Everyplay.metadata["Player name"]);
		Constants.Default.RECORDREPLAY = false;
		Races(1);
		Assert.False(Everyplay.IsRecording());
		int played = Everyplay.playedRecordings;
		var lastReplay = new GameObject("LastReplay").AddComponent<PlayRecordOnClick>();
		// With recording off, the last-replay button plays nothing, and with recording on it plays
		// one recording.
		lastReplay.SendMessage("OnClick");
		Assert.Equal(played, Everyplay.playedRecordings);
		Constants.Default.RECORDREPLAY = true;
		lastReplay.SendMessage("OnClick");
		Assert.Equal(played + 1, Everyplay.playedRecordings);
	}

	[Fact]
	public void FreePlaysAreSpentWithin0AndTheSizeAndRefillOneEvery15Minutes()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		var plays = new GameObject("FreePlays").AddComponent<F2PTimeManager>();
		// Asking for more than the 10 plays fails and spends nothing. Spending all 10 leaves 0,
		// where one more fails.
		Assert.False(plays.Use(11));
		Assert.True(plays.Use(10));
		Assert.False(plays.Use(1));
		// Adding 20 is capped at the size of 10, and spending 8 then leaves 2.
		plays.AddPick(20);
		Assert.Equal(10, (int)plays.Value);
		plays.Use(8);
		// Destroying the manager saves its state, which is then read from the "F2PTimeManager"
		// PlayerPrefs entry as JSON.
		UnityEngine.Object.DestroyImmediate(plays.gameObject);
		var saved = (Dictionary<string, object>)Json.Deserialize(PlayerPrefs.GetString("F2PTimeManager"));
		// The saved timestamp is moved 16 minutes back, past one 15-minute refill.
		saved["timeStamp"] = DateTime.Now.AddMinutes(-16).ToString();
		PlayerPrefs.SetString("F2PTimeManager", Json.Serialize(saved));
		plays = new GameObject("FreePlays").AddComponent<F2PTimeManager>();
		// Just after loading, the value is still 2. The refill lands during the next frames, and
		// the count stays at 3 because the next refill is 15 minutes away.
		Assert.Equal(2, (int)plays.Value);
		Host.Frames(4, 0.5f);
		Assert.Equal(3, (int)plays.Value);
		Host.Frames(20, 0.5f);
		Assert.Equal(3, (int)plays.Value);
	}
}
