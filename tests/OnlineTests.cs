/*
 * Drives the game's online features end to end against a local GameServer started for each test:
 * registration and profile upload, cloud save and restore, highscore push and listing, server
 * rewards, asset downloads, and what happens when every request fails. xUnit builds a new instance
 * per test, so the constructor gives each test a fresh world and server, and Dispose stops the
 * server afterwards. Replies arrive asynchronously and are awaited through OnlineScene.WaitFor,
 * whose result most waits assert on. Several tests rebuild the world over the same persistent data
 * path and call Boot again to check what survives a restart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using ME;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OnlineTests : IDisposable
{
	/// <summary>
	/// Started before Boot, because the registration test expects the boot alone to reach it.
	/// </summary>
	readonly GameServer server;

	public OnlineTests()
	{
		GameHost.NewWorld();
		server = OnlineScene.StartServer();
		Boot();
	}

	public void Dispose()
	{
		server.Stop();
	}

	/// <summary>
	/// Registers the window prefabs, then a Bolt car prefab loadable from Resources as
	/// Garage/Car/CarBolt. Its label "Bolt" is what the reward test reads back. The StartMenu scene
	/// builder is registered next, and GameHost.Boot runs last, after all of these. Tests that
	/// restart the world call this again after NewWorld.
	/// </summary>
	static void Boot()
	{
		OnlineScene.RegisterWindows();
		var bolt = GameHost.CarPrefab(new CarBuyableItem { id = "CarBolt", itemType = BuyableItemType.Car });
		bolt.GetComponent<CarBuyableItemView>().label = "Bolt";
		Host.RegisterResource("Garage/Car/CarBolt", bolt);
		Host.RegisterScene("StartMenu", OnlineScene.AddMenu);
		GameHost.Boot();
	}

	/// <summary>
	/// Returns the first T under the most recently opened window. It returns null when no window is
	/// open or the window has no T, so waits can poll it until the window appears.
	/// </summary>
	static T Shown<T>() where T : Component
	{
		var window = Windows.GetLastWindow();
		return window == null ? null : window.GetComponentInChildren<T>();
	}

	[Fact]
	public void RegistersOnceAndSendsTheProfile()
	{
		var player = DataModel.PlayerInfo;
		player.PushToken = "push-1";
		// Nothing here calls Register or SendProfile; the boot alone must do both. The profile
		// must also carry the token set above, with "Player" and "1.0" as account and version.
		Assert.True(OnlineScene.WaitFor(() => player.IsProfileSent));
		Assert.True(player.IsRegistered);
		Assert.Contains(player.UID, server.Registered);
		var profile = server.Profiles[player.UID];
		Assert.Equal(new[] { "push-1", "Player", "1.0" }, new[] { profile["token"], profile["account"], profile["version"] });

		// With every request now failing, a second Register still reports success, so a registered
		// player is not registered again.
		server.AnswerErrors = true;
		bool? again = null;
		GameServerClient.Register(ok => again = ok);
		Assert.True(again);
	}

	[Fact]
	public void CloudSaveRestoresIntoAFreshPlayerState()
	{
		// These values differ from a new player's, so a restore can be told apart; a new world
		// starts with 500 gold, as asserted after the restart.
		DataModel.PlayerInfo.Gold = 1234;
		DataModel.Inventory.AddItem(Resources.Load<CarBuyableItemView>("Garage/Car/CarBolt").CarBuyableItem);
		DataModel.RaceManager.bestStats[2].points = 321;
		// Saving goes through the button's OnClick, and the wait ends once the data model no
		// longer reports unsaved changes.
		new GameObject().AddComponent<ButtonSaveCloud>().SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => !DataModel.dataModelChanged));

		string path = Application.persistentDataPath;
		// Clearing PlayerPrefs and rebuilding the world on the same data path leaves no local
		// progress, so gold falls back to 500 until the cloud copy is restored.
		PlayerPrefs.DeleteAll();
		GameHost.NewWorld(path);
		Boot();
		Assert.Equal(500, (int)DataModel.PlayerInfo.Gold);
		Application.LoadLevel("StartMenu");
		// A MoneyObserver on a gold label checks that the restore updates the display as well as
		// the data model.
		var counter = new GameObject("Gold").AddComponent<UILabel>();
		counter.gameObject.AddComponent<MoneyObserver>().goldLabel = counter;
		Assert.True(OnlineScene.WaitFor(() => DataModel.RaceManager.bestStats.All(s => s.saved)));
		// Each registration of the menu's start offers the restore, one window at a time.
		Assert.Equal(1, Windows.GetCountCreated());
		var window = Windows.GetLastWindow();
		window.GetComponentInChildren<ButtonRestoreProgress>().SendMessage("OnClick");
		// A destroyed Unity object compares equal to null, so this waits for the restore window to
		// close.
		Assert.True(OnlineScene.WaitFor(() => window == null));

		Assert.Equal(1234, (int)DataModel.PlayerInfo.Gold);
		Assert.Equal("1234", counter.text);
		// The restored list holds the starting CarAstar and the CarBolt added before the save.
		Assert.Equal(new[] { "CarAstar", "CarBolt" }, DataModel.Inventory.boughtCars.Select(c => c.id));
		Assert.Equal(321f, (float)DataModel.RaceManager.bestStats[2].points);
	}

	[Fact]
	public void NewBestIsPushedUnsavedOnesResentAtMenuStartAndTheListLoads()
	{
		// The race runs in code on Desert_DAY, and AddDistance(3) gives it points without any
		// driving.
		Application.LoadLevel("Desert_DAY");
		Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
		Race.pickRaceMode = new PickRaceMode();
		var race = DataModel.RaceManager.StartRace();
		race.AddDistance(3);
		DataModel.RaceManager.FinishRace();
		var best = DataModel.RaceManager.BestResultForMap("Desert_DAY");
		Assert.True(OnlineScene.WaitFor(() => best.saved));
		// Kept on the device, so the next start sends none again.
		var kept = new RaceManager();
		kept.LoadFromLocal();
		Assert.True(kept.BestResultForMap("Desert_DAY").saved);
		// The server keeps the race's points cut to an int.
		Assert.Equal((int)(float)race.Points, server.Highscores["Desert_DAY"].highscore);

		// At the menu start every best result not yet on the server is sent, until all are marked
		// saved, locally too.
		Application.LoadLevel("StartMenu");
		Assert.True(OnlineScene.WaitFor(() => DataModel.RaceManager.bestStats.All(s => s.saved)));
		kept.LoadFromLocal();
		Assert.All(kept.bestStats, s => Assert.True(s.saved));

		List<object> list = null;
		// The reply is JSON whose "highscore" field is a list, and six entries are expected in it.
		GameServerClient.LoadHighscores(r => list = (Json.Deserialize(r.value) as Dictionary<string, object>)["highscore"] as List<object>);
		Assert.True(OnlineScene.WaitFor(() => list != null));
		Assert.Equal(6, list.Count);
	}

	[Fact]
	public void ServerRewardsAreGrantedAndShownOneAPing()
	{
		// Both rewards are granted at the first menu start, but each start shows only one ping
		// window, the gold first.
		server.QueueGold(300);
		server.QueueCar("CarBolt");
		Application.LoadLevel("StartMenu");
		// Waits for the window's hide button and for its label to be filled.
		Assert.True(OnlineScene.WaitFor(() => Shown<ButtonHideWindow>() != null && Object.FindObjectOfType<PingWindow>().label.text != ""));
		// 500 starting gold plus the 300 reward gives 800.
		Assert.Equal(800, (int)DataModel.PlayerInfo.Gold);
		Assert.True(DataModel.Inventory.IsCarInInventory("CarBolt"));

		var first = Object.FindObjectOfType<PingWindow>();
		Assert.Equal("300", first.label.text);
		Assert.True(first.moneySprite.activeSelf);
		Shown<ButtonHideWindow>().SendMessage("OnClick");
		// Two frames let the closed window be destroyed before it is looked up.
		Host.Frames(2);
		Assert.Null(Object.FindObjectOfType<PingWindow>());
		Application.LoadLevel("StartMenu");
		PingWindow next = null;
		Assert.True(OnlineScene.WaitFor(() => (next = Object.FindObjectOfType<PingWindow>()) != null && next.label.text != ""));
		Assert.Equal("Bolt", next.label.text);
		Assert.False(next.moneySprite.activeSelf);
	}

	[Fact]
	public void NewAssetsAreOfferedDownloadedAndThenSkipped()
	{
		// One new asset sits on the server, and CarZonda is registered as a resource for
		// GarageManager to load after the download.
		server.AddAsset("/assets/car_CarZonda.unity3d", new byte[] { 1 });
		Host.RegisterResource("CarZonda", GameHost.CarPrefab(new CarBuyableItem { id = "CarZonda", itemType = BuyableItemType.Car }));
		Application.LoadLevel("StartMenu");
		var check = Object.FindObjectOfType<DownloadNewAssets>();
		check.SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => Shown<DownloadAssetsButton>() != null));
		// Offered entries are full URLs: HTTPClient.ServerUrl followed by the asset path.
		Assert.Equal(new[] { HTTPClient.ServerUrl + "/assets/car_CarZonda.unity3d" }, DownloadNewAssets.assetsList);

		Shown<DownloadAssetsButton>().SendMessage("OnClick");
		CarBuyableItemView car = null;
		// GetCar is retried on each poll until the downloaded car loads.
		Assert.True(OnlineScene.WaitFor(() => { GarageManager.Instance.GetCar("CarZonda", view => car = view); return car != null; }));

		// A second check after the download finds nothing new, shows the no-updates window and
		// empties the list.
		check.SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => Windows.GetLastWindow().name.StartsWith("NoUpdatesAreAvailable")));
		Assert.Empty(DownloadNewAssets.assetsList);
	}

	[Fact]
	public void ServerErrorFailsEachJobAndChangesNothing()
	{
		// Every request now fails, so FailedJobs should count seven failures, one per client call,
		// and no registration may be recorded.
		server.AnswerErrors = true;
		Assert.Equal(7, FailedJobs());
		Assert.False(DataModel.PlayerInfo.IsRegistered);

		Application.LoadLevel("StartMenu");
		// A failed asset check ends in an OK window instead of the download offer.
		Object.FindObjectOfType<DownloadNewAssets>().SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => Windows.GetLastWindow().name.StartsWith("OkWindow")));
		// The restore window is opened directly; with no server answer, restoring still closes it
		// but keeps the 500 starting gold.
		var restore = Windows.Show(Windows.WindowType.RestoreWindow);
		restore.GetComponentInChildren<ButtonRestoreProgress>().SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => restore == null));

		// None of the failed jobs may change anything: starting gold, no profile sent, no rewards,
		// nothing saved on the server.
		Assert.Equal(500, (int)DataModel.PlayerInfo.Gold);
		Assert.False(DataModel.PlayerInfo.IsProfileSent);
		Assert.Empty(PingManager.rewards);
		Assert.Empty(server.Saves);
	}

	[Fact]
	public void ACarDownloadedInOneSessionListsAndLoadsInALaterOneWithoutTheServer()
	{
		// The downloaded bundle's car, as the host supplies it in each session.
		void Zonda() => Host.RegisterResource("CarZonda", GameHost.CarPrefab(new CarBuyableItem { id = "CarZonda", itemType = BuyableItemType.Car }));
		server.AddAsset("/assets/car_CarZonda.unity3d", new byte[] { 1 });
		Zonda();
		Application.LoadLevel("StartMenu");
		Object.FindObjectOfType<DownloadNewAssets>().SendMessage("OnClick");
		Assert.True(OnlineScene.WaitFor(() => Shown<DownloadAssetsButton>() != null));
		Shown<DownloadAssetsButton>().SendMessage("OnClick");
		// The download counts as done once the car's key is in PlayerPrefs, which the next session
		// reads.
		Assert.True(OnlineScene.WaitFor(() => PlayerPrefs.HasKey("CarZonda")));

		// The server is stopped and the world rebuilt on the same data path, so the listing below
		// can only come from local data.
		server.Stop();
		GameHost.NewWorld(Application.persistentDataPath);
		// Zonda is registered before Boot, as in the first session.
		Zonda();
		Boot();
		List<BuyableItemView> cars = null;
		GarageManager.Instance.GetItems(DataModel.Inventory.CurrentCar, BuyableItemType.Car, list => cars = list);
		Assert.True(OnlineScene.WaitFor(() => cars != null));
		// The downloaded car is listed after Bolt and Astar.
		Assert.Equal(new[] { "CarBolt", "CarAstar", "CarZonda" }, cars.Select(v => v.Id));
		CarBuyableItemView car = null;
		GarageManager.Instance.GetCar("CarZonda", view => car = view);
		Assert.True(OnlineScene.WaitFor(() => car != null));
	}

	/// <summary>
	/// Fires all seven GameServerClient jobs at once and counts their failures. The
	/// Action&lt;bool&gt; jobs count a false result, and the WWW jobs count a response with
	/// HasError. It waits for seven and returns whatever count was reached, so a job that never
	/// answers shows up as a lower number in the caller's assert.
	/// </summary>
	static int FailedJobs()
	{
		int failed = 0;
		Action<bool> fail = ok => failed += ok ? 0 : 1;
		Loom.WWWCallback error = r => failed += r.HasError ? 1 : 0;
		GameServerClient.SendProfile(fail);
		GameServerClient.Save("{}", fail);
		GameServerClient.PushHighscore("Desert_DAY", 10, "", fail);
		GameServerClient.Load(error);
		GameServerClient.LoadHighscores(error);
		GameServerClient.Ping(error);
		GameServerClient.Assets(error);
		OnlineScene.WaitFor(() => failed == 7);
		return failed;
	}
}
