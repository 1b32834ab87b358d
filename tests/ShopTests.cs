/*
 * Drives the CarShop scene through its buttons, keys and simulated touches, checking browsing,
 * purchases, back navigation and camera gestures. Each test opens the shop on a fresh world with
 * 500 gold and CarAstar owned and current. CarBolt, at 50000, is the other car on sale. Click and
 * Touch each advance a frame after their input, so the effects can be read at once. Persistence is
 * checked by rebuilding the world on Host.persistentDataPath and booting again.
 */
using System.Linq;
using ME;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Items are added before CarShop loads, and one frame lets the scene build.
	/// </summary>
	static void OpenShop()
	{
		GameHost.NewWorld();
		GameHost.Boot();
		ShopScene.AddItems();
		Application.LoadLevel("CarShop");
		Host.Frame();
	}

	static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Host.Frame();
	}

	/// <summary>
	/// Replaces all touches with one finger at (640, 360) moving dx pixels sideways; a Began at 0
	/// followed by Moved touches makes a drag.
	/// </summary>
	static void Touch(TouchPhase phase, float dx)
	{
		Host.touches = new[] { new Touch { phase = phase, position = new Vector2(640, 360), deltaPosition = new Vector2(dx, 0) } };
		Host.Frame();
	}

	static ScrollItemView Cell(string id)
	{
		return ShopScene.Items.gridRoot.GetComponentsInChildren<ScrollItemView>().First(c => c.item.Id == id);
	}

	/// <summary>
	/// Centred reads the grid's centre cell and OnPodium the car in the garage. Rims is MeshRR's
	/// child count, which goes from 0 to 1 while a rim is previewed.
	/// </summary>
	static string Centred { get { return ShopScene.Items.CenterScrollItemView().item.Id; } }
	static string OnPodium { get { return GarageCarController.Instance.currentCar.Id; } }
	static int Gold { get { return DataModel.PlayerInfo.Gold; } }
	static int Rims { get { return GarageCarController.Instance.CarResources.carVisuals.MeshRR.childCount; } }

	[Fact]
	public void BrowsingCentresTheInstalledItemWrapsAndMarksNewAndBoughtOnes()
	{
		OpenShop();
		// The disk tab's badge marks unseen items and clears once the disk list has been seen and
		// left.
		var diskBadge = ShopScene.Tabs[BuyableItemType.Disk].GetComponent<CheckCarShopUpdates>().newIcon;
		Assert.True(diskBadge.activeSelf);
		Click(ShopScene.Tabs[BuyableItemType.Car]);
		Assert.False(ShopScene.TabsPanel.showed);
		Assert.Equal(new[] { "CarBolt", "CarAstar" }, ShopScene.Items.gridRoot.GetComponentsInChildren<ScrollItemView>().Select(c => c.item.Id));
		// The list opens centred on the current car, CarAstar, the only bought one; CarBolt is
		// marked new.
		Assert.Equal("CarAstar", Centred);
		Assert.True(Cell("CarBolt").newIcon.activeSelf && !Cell("CarAstar").newIcon.activeSelf);
		Assert.True(Cell("CarAstar").boughtIcon.activeSelf && !Cell("CarBolt").boughtIcon.activeSelf);

		// Next centres CarBolt, puts it on the podium with its title and price, and clears its new
		// mark; Previous returns to CarAstar.
		Click(ShopScene.Next);
		Assert.Equal("CarBolt", Centred);
		Assert.Equal("CarBolt", OnPodium);
		Assert.Equal("Bolt", ShopScene.Title.text);
		Assert.Equal("50000", ShopScene.Price.text);
		Assert.False(Cell("CarBolt").newIcon.activeSelf);
		Click(ShopScene.Previous);
		Assert.Equal("CarAstar", Centred);
		Assert.Equal("CarAstar", OnPodium);

		Click(ShopScene.Back);
		Assert.True(ShopScene.TabsPanel.showed);
		Click(ShopScene.Tabs[BuyableItemType.Disk]);
		Assert.Equal("Sport rims", ShopScene.Title.text);
		// Opening the disk tab previews the first rim on the car.
		Assert.Equal(1, Rims);
		Click(ShopScene.Back);
		Assert.False(diskBadge.activeSelf);
		// A gold change after the lists are unloaded (a server reward) is saved.
		DataModel.PlayerInfo.Gold = 700;
		GameHost.NewWorld(Host.persistentDataPath);
		GameHost.Boot();
		Assert.Equal(700, Gold);
	}

	[Fact]
	public void BuyingAPartTakesItsGoldOnceInstallsAndSavesIt()
	{
		OpenShop();
		Click(ShopScene.Tabs[BuyableItemType.Disk]);
		Assert.False(ShopScene.Installed.activeSelf);
		// DiskSport costs 200, so 500 gold becomes 300 and the rim is installed and marked bought.
		// A second Buy takes nothing.
		Click(ShopScene.Buy);
		Assert.Equal(300, Gold);
		Assert.True(ShopScene.Installed.activeSelf);
		Assert.True(Cell("DiskSport").boughtIcon.activeSelf);
		Click(ShopScene.Buy);
		Assert.Equal(300, Gold);

		// After a restart the rim is still in the current car's slots and bought list.
		GameHost.NewWorld(Host.persistentDataPath);
		GameHost.Boot();
		Assert.Equal(new[] { "DiskSport" }, DataModel.Inventory.CurrentCar.Slots);
		Assert.Equal(new[] { "DiskSport" }, DataModel.Inventory.CurrentCar.boughtItemsId);
		Assert.Equal(300, Gold);
	}

	[Fact]
	public void TooLittleGoldTooLowALevelOrOwningItAlreadyRefusesThePurchase()
	{
		OpenShop();
		Click(ShopScene.Tabs[BuyableItemType.Car]);
		Click(ShopScene.Next);
		// CarBolt at 50000 against 500 gold opens NotEnoughMoney and leaves CarAstar the only car
		// and the current one.
		Click(ShopScene.Buy);
		Assert.StartsWith("NotEnoughMoney", Windows.GetLastWindow().name);
		Assert.Single(DataModel.Inventory.boughtCars);
		Assert.Equal("CarAstar", DataModel.Inventory.CurrentCar.id);
		// Two Backs close the window and return to the tabs.
		Click(ShopScene.Back);
		Click(ShopScene.Back);

		Click(ShopScene.Tabs[BuyableItemType.Upgrade]);
		// The upgrade needs level 5, so the refusal shows that text and installs nothing.
		Click(ShopScene.Buy);
		Assert.Equal("You need level 5", Windows.GetLastWindow().GetComponent<UILabel>().text);
		Assert.Empty(DataModel.Inventory.upgrades);
		Assert.Empty(DataModel.Inventory.CurrentCar.Slots);

		// Buying the owned car directly returns AlreadyInInventory and takes no gold.
		Assert.Equal(PurchaseResult.AlreadyInInventory, DataModel.Inventory.Purchase(DataModel.Inventory.CurrentCar));
		Assert.Equal(500, Gold);
	}

	[Fact]
	public void ABoughtCarBecomesCurrentAndTheStatSlidersFollowIt()
	{
		OpenShop();
		// CarAstar's stats show on the three sliders as 0, 0.5 and 0.5.
		Assert.Equal(new[] { 0f, 0.5f, 0.5f }, new[] { ShopScene.Stats.slider1.value, ShopScene.Stats.slider2.value, ShopScene.Stats.slider3.value });
		DataModel.PlayerInfo.Gold = 50100;
		Click(ShopScene.Tabs[BuyableItemType.Car]);
		Click(ShopScene.Next);
		// 50100 minus 50000 leaves 100 gold; the bought car becomes current and the sliders move
		// to its stats.
		Click(ShopScene.Buy);

		Assert.Equal(100, Gold);
		Assert.Equal(2, DataModel.Inventory.boughtCars.Count);
		Assert.Equal("CarBolt", DataModel.Inventory.CurrentCar.id);
		Assert.Equal(80f, DataModel.Inventory.CurrentCar.maxSpeed);
		Assert.Equal(0.3f, ShopScene.Stats.slider1.value, 3);
		Assert.Equal(0.6f, ShopScene.Stats.slider2.value, 3);
		Assert.Equal(0.75f, ShopScene.Stats.slider3.value, 3);
	}

	[Fact]
	public void BackClosesAWindowThenRevertsThePreviewThenLeavesTheShop()
	{
		OpenShop();
		Click(ShopScene.Tabs[BuyableItemType.Car]);
		Click(ShopScene.Next);
		Click(ShopScene.Buy);
		// Back first closes the NotEnoughMoney window, leaving the unbought CarBolt on the podium.
		Click(ShopScene.Back);
		Assert.Equal(0, Windows.GetCountCreated());
		Assert.Equal("CarBolt", OnPodium);

		// Escape, read on the frame after its press and release, reverts the preview to CarAstar
		// and returns to the tab list titled Garage.
		Host.PressKey(KeyCode.Escape);
		Host.ReleaseKey(KeyCode.Escape);
		Host.Frame();
		Assert.Equal("CarAstar", OnPodium);
		Assert.Equal("Garage", ShopScene.Title.text);

		Click(ShopScene.Tabs[BuyableItemType.Disk]);
		Assert.Equal(1, Rims);
		// Leaving the disk list removes the unbought rim. Only the next Back, with nothing left to
		// undo, loads StartMenu.
		Click(ShopScene.Back);
		Assert.Equal(0, Rims);
		Assert.Equal("CarShop", Application.loadedLevelName);
		Click(ShopScene.Back);
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void ADragOrbitsTheCameraWithinItsLimitsAndSpringsBack()
	{
		OpenShop();
		// Sixty moves of -60 pixels leave the orbit at its limit of 160. Once released, it springs
		// to 170 within three seconds.
		Touch(TouchPhase.Began, 0);
		for (int i = 0; i < 60; i++)
			Touch(TouchPhase.Moved, -60);
		Assert.Equal(160f, ShopScene.Orbit.x, 3);
		Host.touches = new Touch[0];
		Host.Frames(180);
		Assert.Equal(170f, ShopScene.Orbit.x, 3);
		Assert.Equal(170f, ShopScene.Orbit.transform.eulerAngles.y, 1);
		// A mere touch leaves the camera where it rests.
		Touch(TouchPhase.Began, 0);
		Touch(TouchPhase.Stationary, 0);
		Assert.Equal(170f, ShopScene.Orbit.x, 3);
	}

	[Fact]
	public void AFlickHopsTheCarOnTheSideItSpinsTo()
	{
		OpenShop();
		var car = GarageCarController.Instance.CarResources.GetComponent<CarControl>();
		// A flick of 200 drops rightWheels[1] by 0.2 and leaves the left side alone, and within 10
		// frames of release it is back at 0. A flick of -400 drops leftWheels[0] instead.
		Touch(TouchPhase.Began, 0);
		Touch(TouchPhase.Moved, 200);
		Assert.Equal(-0.2f, car.rightWheels[1].center.y, 3);
		Assert.Equal(0f, car.leftWheels[1].center.y);
		Host.touches = new Touch[0];
		Host.Frames(10);
		Assert.Equal(0f, car.rightWheels[1].center.y);

		Touch(TouchPhase.Began, 0);
		Touch(TouchPhase.Moved, -400);
		Assert.Equal(-0.2f, car.leftWheels[0].center.y, 3);
	}

	[Fact]
	public void APinchOrTheButtonZoomsInAndOutHidingTheGui()
	{
		OpenShop();
		// Fingers 80 pixels apart spread to 480. This zooms in to 15 units from the target and
		// hides the GUI within two seconds.
		FingerGestures.HostPinchBegin(new Vector2(600, 360), new Vector2(680, 360));
		FingerGestures.HostPinchEnd(new Vector2(400, 360), new Vector2(880, 360));
		Host.Frames(120);
		Assert.False(ShopScene.Gui.showed);
		Assert.Equal(15f, (ShopScene.Orbit.transform.position - ShopScene.Orbit.target.position).magnitude, 2);

		// The zoom button goes back out to 23 and shows the GUI again.
		Click(ShopScene.Zoom);
		Host.Frames(120);
		Assert.True(ShopScene.Gui.showed);
		Assert.Equal(23f, (ShopScene.Orbit.transform.position - ShopScene.Orbit.target.position).magnitude, 2);
	}
}
