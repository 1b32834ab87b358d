/*
 * Every test builds a world with GameHost.NewWorld and checks what Boot restores from what was
 * saved. The start-up tests boot once and read the defaults. The restart tests pass the same
 * temporary directory to NewWorld twice and change data between the two boots. Other tests
 * round-trip race stats and a car item through their own save and load methods, check how windows
 * stack and close, and drive the device id demo through its GUI buttons.
 */
using System.Collections.Generic;
using System.IO;
using Facebook.MiniJSON;
using ME;
using UnityEngine;
using Xunit;

public class StartTests
{
	/// <summary>
	/// Builds one entry of the userActions list that ActionsManager.Load reads. The entry holds an
	/// id, the checker type and the total the achievement needs.
	/// </summary>
	static Dictionary<string, object> Achievement(string id, UserActionCheckerType type, int requirement)
	{
		return new Dictionary<string, object> { { "id", id }, { "type", type }, { "requirement", requirement } };
	}

	// A fresh process: the volumes and the replay option as the program starts with them.
	static void ProcessDefaults()
	{
		// These values are static, so they are set back to their start values by hand. A boot can
		// then only show other values if it loaded them from a save.
		MasterAudio.PlaylistMasterVolume = MasterAudio.MasterVolumeLevel = NGUITools.soundVolume = 1f;
		Constants.Default.RECORDREPLAY = true;
	}

	[Fact]
	public void FirstStartGivesTheNewPlayerHisDefaults()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		// With nothing saved, Boot fills the model with defaults: level 1, 500 gold, and a single
		// owned car that is also the current one.
		Assert.True(DataModel.IsInitialized);
		Assert.Equal("Player", DataModel.PlayerInfo.PlayerName);
		Assert.Equal(1, DataModel.PlayerInfo.Level);
		Assert.Equal(500, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("CarAstar", DataModel.Inventory.CurrentCar.id);
		Assert.Equal("CarAstar", Assert.Single(DataModel.Inventory.boughtCars).id);
	}

	[Fact]
	public void SecondStartRestoresWhatChanged()
	{
		var server = OnlineScene.StartServer();
		// The finally block stops the server even when an assert fails, so it is not left running
		// for later tests.
		try
		{
			// Both boots share this directory, so the second NewWorld finds what the first world
			// saved. The plain NewWorld() used elsewhere starts with nothing saved.
			string path = Directory.CreateTempSubdirectory("game-").FullName;
			GameHost.NewWorld(path);
			GameHost.Boot();
			DataModel.PlayerInfo.PlayerName = "Ace";
			var car = new CarBuyableItem { id = "CarBolt", itemType = BuyableItemType.Car, price = new Price { gold = 200 } };
			// The purchase must succeed, and it lowers gold from the default; the gold read after
			// every change is what the second boot must show.
			Assert.Equal(PurchaseResult.Success, DataModel.Inventory.Purchase(car));
			Race.raceCombos = new RaceCombos();
			Race.pickRaceMode = new PickRaceMode();
			// One finished race of 1.5 units sets bestStats[0].distance to 1.5, which is checked
			// both now and after the restart.
			DataModel.RaceManager.StartRace().AddDistance(1.5f);
			DataModel.RaceManager.FinishRace();
			// The achievements the start object holds from the inspector.
			DataModel.ActionsManager.Load(new Dictionary<string, object> { { "userActions", new List<object> {
				Achievement("ten-in-all", UserActionCheckerType.Sum, 10), Achievement("three-in-race", UserActionCheckerType.OneRaceMax, 3) } } });
			// Four events meet the one-race goal of 3 at once but leave the sum at 4 of 10.
			DataModel.ActionsManager.RegisterEvent(default(UserActionCategory), 4);
			int gold = DataModel.PlayerInfo.Gold;
			float distance = DataModel.RaceManager.bestStats[0].distance;

			GameHost.NewWorld(path);
			GameHost.Boot();
			// Events logged by the boot and by the first session are cleared, so only reports from
			// the next RegisterEvent are counted.
			GameAnalyticsEvents.events.Clear();
			Assert.Equal("Ace", DataModel.PlayerInfo.PlayerName);
			Assert.Equal(gold, (int)DataModel.PlayerInfo.Gold);
			Assert.True(DataModel.Inventory.IsCarInInventory("CarBolt"));
			Assert.Equal(1.5f, distance);
			Assert.Equal(distance, (float)DataModel.RaceManager.bestStats[0].distance);
			// 4 + 6 completes the sum; the one-race achievement was done before and stays done.
			DataModel.ActionsManager.RegisterEvent(default(UserActionCategory), 6);
			// A second report for three-in-race here would mean its done state was not restored.
			Assert.Equal(new[] { "ReportAchievement ten-in-all" }, GameAnalyticsEvents.events.FindAll(e => e.StartsWith("ReportAchievement")));
		}
		finally
		{
			server.Stop();
		}
	}

	[Fact]
	public void APartWithNothingSavedKeepsItsDefaults()
	{
		GameHost.NewWorld();
		// Saved by a version whose player had gold only.
		PlayerPrefs.SetString("playerInfo", "{\"gold\":700}");
		GameHost.Boot();
		Assert.Equal(700, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("Player", DataModel.PlayerInfo.PlayerName);
		Assert.Equal(1, DataModel.PlayerInfo.Level);
		Assert.Equal("CarAstar", DataModel.Inventory.CurrentCar.id);
		// bestStats holds one entry per RaceMap name even when no race data was saved.
		Assert.Equal(System.Enum.GetNames(typeof(RaceMap)).Length, DataModel.RaceManager.bestStats.Count);
		Assert.Equal(0, DataModel.ActionsManager.MissionIndex);
	}

	[Fact]
	public void SavedOptionsComeBackAtStart()
	{
		ProcessDefaults();
		string path = Directory.CreateTempSubdirectory("game-").FullName;
		GameHost.NewWorld(path);
		GameHost.Boot();
		var panel = new GameObject("Options");
		// The panel stays inactive until its sliders are assigned, so the components start only
		// once the sliders are there.
		panel.SetActive(false);
		var music = panel.AddComponent<MusicOptions>();
		music.musicSlider = panel.AddComponent<UISlider>();
		music.soundSlider = new GameObject("Sound").AddComponent<UISlider>();
		panel.AddComponent<ReplayOptions>();
		panel.SetActive(true);
		// Two music steps and one sound step down from 1 give the 0.8 and 0.9 checked after the
		// restart. The sound step changes both the master volume and NGUI's sound volume.
		panel.SendMessage("OnClickMinusMusic");
		panel.SendMessage("OnClickMinusMusic");
		panel.SendMessage("OnClickMinusSound");
		panel.SendMessage("OnToggleReplay", false);

		ProcessDefaults();
		GameHost.NewWorld(path);
		GameHost.Boot();
		Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume, 4);
		Assert.Equal(0.9f, MasterAudio.MasterVolumeLevel, 4);
		Assert.Equal(0.9f, NGUITools.soundVolume, 4);
		Assert.False(Constants.Default.RECORDREPLAY);
		// Set back again because these statics outlive the test.
		ProcessDefaults();
	}

	[Fact]
	public void SavedItemsComeBackWithNestedItemsListsObscuredNumbersAndEnums()
	{
		GameHost.NewWorld();
		var races = new RaceManager();
		races.bestStats[3].points = 12.25f;
		races.bestStats[3].coins = 9;
		races.bestStats[3].saved = true;
		// A second RaceManager must read map 3's points, coins and saved flag back from local
		// storage, while map 2 stays unsaved.
		races.SaveLocal();
		var loaded = new RaceManager();
		loaded.LoadFromLocal();
		Assert.Equal(12.25f, (float)loaded.bestStats[3].points);
		Assert.Equal(9, (int)loaded.bestStats[3].coins);
		Assert.True(loaded.bestStats[3].saved);
		Assert.False(loaded.bestStats[2].saved);

		var disk = new CarBuyableItem { id = "DiskA", itemType = BuyableItemType.Disk, maxSpeed = 61.5f, price = new Price { gold = 250 } };
		disk.Slots.Add("Rim");
		var copy = new CarBuyableItem();
		// The item passes through a JSON string, so the enum, the float speed, the nested price
		// and the Slots list must all survive the types MiniJSON gives back.
		copy.Load((Dictionary<string, object>)Json.Deserialize(Json.Serialize(disk.Save())));
		Assert.Equal(BuyableItemType.Disk, copy.itemType);
		Assert.Equal(61.5f, copy.maxSpeed);
		Assert.Equal(250, copy.price.gold);
		Assert.Equal(new[] { "Rim" }, copy.Slots);
	}

	[Fact]
	public void WindowsOpenNewestLastAndCloseAfterTheirDelayOrASceneLoad()
	{
		GameHost.NewWorld();
		GameHost.Window("OkWindow");
		GameHost.Window("WaitWindow");
		Assert.Null(Windows.GetLastWindow());
		// Only window types registered with GameHost.Window can be shown; an unregistered type
		// gives null and creates nothing.
		Assert.Null(Windows.Show(Windows.WindowType.VipWindow));
		Window ok = Windows.Show(Windows.WindowType.OkWindow);
		Window wait = Windows.Show(Windows.WindowType.WaitWindow);
		Assert.Same(wait, Windows.GetLastWindow());
		Assert.Equal(2, Windows.GetCountCreated());

		Time.timeScale = 0;
		// Even with timeScale at 0 the hide delay runs. The window leaves the top of the stack at
		// once, is still there after 20 frames and is gone after 40.
		wait.Hide(0.5f);
		Assert.Same(ok, Windows.GetLastWindow());
		Host.Frames(20);
		Assert.True(wait != null);
		Host.Frames(20);
		// This uses Unity's overloaded comparison, which is true once the object has been
		// destroyed.
		Assert.True(wait == null);

		Loading.LoadScene("StartMenu");
		Assert.Equal("StartMenu", Application.loadedLevelName);
		// Loading a scene closes every window.
		Assert.Equal(0, Windows.GetCountCreated());
	}

	[Fact]
	public void TheDeviceIdDemoShowsTheZeroIdOptedOutAndTheIdAgainOptedIn()
	{
		GameHost.NewWorld();
		var demo = new GameObject("OpenUDID").AddComponent<Cshp_Demo_OpenUDID>();
		Host.Frame();
		var text = demo.gameObject.guiText;
		// The id is the last space-separated word of the label.
		string id = text.text.Substring(text.text.LastIndexOf(' ') + 1);
		// Opting out shows 40 zeros, so the first id must differ from that, and opting back in
		// must bring the same id back.
		string zero = new string('0', 40);
		Assert.NotEqual(zero, id);
		Host.PressGuiButton("Set Opt Out, then Get Value");
		Host.Frame();
		Assert.Equal("My iOS Device's Open UDID after opting out:   " + zero, text.text);
		Host.PressGuiButton("Set Dont Opt Out, then Get Value");
		Host.Frame();
		Assert.Equal("My iOS Device's Open UDID after opting in:   " + id, text.text);
	}
}
