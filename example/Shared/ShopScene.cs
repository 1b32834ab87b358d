// The car shop: the "CarShop" scene (podium, garage camera, item grid, buy panel, tabs, back button), the cars'
// garage models and the shop's items, built in code as the scene and the prefabs would hold them.
using System.Collections.Generic;
using UnityEngine;
using static GameHost;

public static class ShopScene
{
	/// <summary>
	/// One tab object per BuyableItemType, filled by Build; a rebuild overwrites each entry by its
	/// key.
	/// </summary>
	public static readonly Dictionary<BuyableItemType, GameObject> Tabs = new Dictionary<BuyableItemType, GameObject>();
	/// <summary>
	/// These static fields point at objects of the scene built last and are replaced on each Build.
	/// </summary>
	public static GameObject Next, Previous, Buy, Installed, Back, Zoom;
	public static UILabel Title, Price;
	public static ScrollViewLoader Items;
	public static CarPropsSliderVisuals Stats;
	public static cameraOrbitGarage Orbit;
	public static Showable Gui, TabsPanel;

	// A second car and a part of each kind under Resources "Garage/<Kind>/<id>", listed by the start object's
	// GarageManager, and the windows a purchase may open.
	public static void AddItems()
	{
		// Adds the garage parts to the object Resources.Load returns for the first car.
		GarageModel(Resources.Load<GameObject>("Garage/Car/CarAstar"));
		var bolt = new CarBuyableItem { id = "CarBolt", itemType = BuyableItemType.Car, maxSpeed = 80, acceleration = 7, brakes = 6, grip = 1.2f, rank = 2, itemBonus = 1.3f, fuel = 90, health = 150 };
		bolt.price.gold = 50000;
		// The second car is registered under "Garage/Car/" plus its id, after CarPrefab builds it
		// and GarageModel adds the garage parts.
		Host.RegisterResource("Garage/Car/CarBolt", GarageModel(GameHost.CarPrefab(bolt)));
		// Each part's id is its type plus its name, for example "DiskSport", registered at
		// "Garage/Disk/DiskSport"; the Upgrade part needs level 5.
		Part<DiskBuyableItemView>(BuyableItemType.Disk, "Sport", "Sport rims", 200, 1).disk = Host.NewPrefab("Rim").transform;
		Part<ColorBuyableItemView>(BuyableItemType.Color, "Red", "Red paint", 100, 1).color = Color.red;
		Part<UpgradeBuyableItemView>(BuyableItemType.Upgrade, "Turbo", "Turbo", 300, 5);
		Window("NotEnoughMoney");
		var noLevel = Window("NoLevelWindow");
		// The label here is on the window's own object, not a child.
		noLevel.AddComponent<WindowNoLevel>().label = noLevel.AddComponent<UILabel>();
		Host.RegisterScene("CarShop", Build);
	}

	// Body, wheel locators (the rims go on them) and the wheels that hop.
	static GameObject GarageModel(GameObject car)
	{
		var view = car.GetComponent<CarBuyableItemView>();
		// The view's label drops the first three characters of the id: "CarBolt" gives "Bolt" and
		// "CarAstar" gives "Astar". The id needs at least three characters.
		view.label = view.CarBuyableItem.id.Substring(3);
		var resources = view.carResources = car.AddComponent<CarResources>();
		resources.bodyRenderer = Add<Renderer>(car, "body");
		resources.bodyRenderer.sharedMaterial = resources.bodyMaterial = new Material(Shader.Find("Car")) { name = "Body" };
		var visuals = resources.carVisuals = car.AddComponent<CarVisuals>();
		var wheels = new WheelCollider[4];
		// The name order puts the left wheels at indexes 0 and 1 and the right wheels at 2 and 3,
		// and the mesh and wheel-array assignments below rely on this order.
		string[] names = { "FL", "RL", "FR", "RR" };
		for (int i = 0; i < 4; i++)
			wheels[i] = Add<WheelCollider>(car, names[i]);
		visuals.MeshFL = wheels[0].transform;
		visuals.MeshRL = wheels[1].transform;
		visuals.MeshFR = wheels[2].transform;
		visuals.MeshRR = wheels[3].transform;
		var control = car.AddComponent<CarControl>();
		control.leftWheels = new[] { wheels[0], wheels[1] };
		control.rightWheels = new[] { wheels[2], wheels[3] };
		return car;
	}

	static T Part<T>(BuyableItemType type, string name, string label, int gold, int minLevel) where T : BuyableItemView
	{
		var prefab = Host.NewPrefab(type + name);
		var view = prefab.AddComponent<T>();
		view.label = label;
		var item = new PartBuyableItem { id = type + name, itemType = type, minLevel = minLevel };
		item.price.gold = gold;
		// The item is passed to the view through Set by field name.
		Set(view, "item", item);
		Host.RegisterResource("Garage/" + type + "/" + item.id, prefab);
		return view;
	}

	static void Build()
	{
		var root = new GameObject("CarShop");
		// The root stays inactive until the end of Build, so the scripts wake with their fields
		// already set.
		root.SetActive(false);
		var shown = new GameObject("Shown").transform;
		var hidden = new GameObject("Hidden").transform;
		// Every panel made by Panel shares these two targets: "Shown" at the origin and "Hidden"
		// 1000 units below it.
		hidden.position = Vector3.down * 1000;

		var garage = Add<GarageCarController>(root, "Podium");
		var camera = Add<Camera>(root, "Camera");
		// At rest facing the podium from yaw 180, so the drag range never wraps past 0/360.
		camera.transform.rotation = Quaternion.Euler(10, 180, 0);
		camera.tag = "MainCamera";
		// Moves the camera 20 units back along its own forward axis, about (0, 3.5, 19.7), so it
		// looks down toward the origin.
		camera.transform.position = camera.transform.rotation * new Vector3(0, 0, -20);
		Orbit = camera.gameObject.AddComponent<cameraOrbitGarage>();
		Orbit.target = garage.transform;
		Orbit.podiumCircle = garage.gameObject;
		var zoom = camera.gameObject.AddComponent<GUI_CameraStateSwitcher>();
		// The panel the zoom switcher controls is also kept in Gui.
		zoom.GuiElements = new[] { Gui = Panel(root, "Gui", shown, hidden) };
		Zoom = Add<CamStateButton>(root, "Zoom").gameObject;
		Zoom.GetComponent<CamStateButton>().switcher = zoom;

		Items = Add<ScrollViewLoader>(root, "Items");
		Set(Items, "scrollView", Items.gameObject.AddComponent<UIScrollView>());
		// The grid root carries both UICenterOnChild and UIGrid.
		Items.gridRoot = Add<UICenterOnChild>(Items.gameObject, "Grid");
		Items.gridRoot.gameObject.AddComponent<UIGrid>();
		Items.garageCarController = garage;
		Items.centerObject = new GameObject("Center");
		Items.centerObject.transform.parent = root.transform;
		// The cell prefab that the item list copies, with its texture, text, and "New" and
		// "Bought" icons.
		var cell = Host.NewPrefab("Cell");
		Items.prefab = cell.AddComponent<ScrollItemView>();
		Items.prefab.texture = cell.AddComponent<UITexture>();
		Items.prefab.text = cell.AddComponent<UILabel>();
		Items.prefab.newIcon = Add<UISprite>(cell, "New").gameObject;
		Items.prefab.boughtIcon = Add<UISprite>(cell, "Bought").gameObject;

		var button = Add<BuyButton>(root, "Buy");
		Buy = button.gameObject;
		button.root = Panel(root, "BuyPanel", shown, hidden);
		button.scrollView = Items;
		button.priceLabel = Price = Buy.AddComponent<UILabel>();
		button.buyState = Add<UISprite>(Buy, "ToBuy").gameObject;
		button.installState = Add<UISprite>(Buy, "ToInstall").gameObject;
		// The "Installed" sprite is both the button's installed state and the static Installed.
		button.installedState = Installed = Add<UISprite>(Buy, "Installed").gameObject;
		Title = Add<UILabel>(root, "Title");
		Title.text = "Garage";
		Title.gameObject.AddComponent<GarageTopText>().label = Title;
		Add<SlotVector>(root, "Slot").marker = Add<UISprite>(root, "SlotMarker").gameObject;

		var show = Add<TestShow>(root, "ListPanels");
		// Opening a list shows the list panel and hides the tab panel.
		show.showables = new[] { Panel(root, "ListPanel", shown, hidden) };
		// The tabs slide away while a list is open.
		show.hidables = new[] { TabsPanel = Panel(root, "Tabs", shown, hidden) };
		// Adds one tab under the tab panel for each BuyableItemType. Each tab loads its type into
		// the shared list and carries its own update checker and "New" icon.
		foreach (BuyableItemType type in System.Enum.GetValues(typeof(BuyableItemType)))
		{
			var tab = Add<ScrollViewLoaderClick>(TabsPanel.gameObject, type + "Tab");
			tab.scrollViewLoader = Items;
			tab.itemType = type;
			tab.showBuyable = show;
			var updates = tab.gameObject.AddComponent<CheckCarShopUpdates>();
			updates.itemType = type;
			updates.newIcon = Add<UISprite>(tab.gameObject, "New").gameObject;
			Tabs[type] = tab.gameObject;
		}
		Next = Add<SwitchButtons>(root, "Next").gameObject;
		// Only Next sets forward; Previous keeps the field's default.
		Next.GetComponent<SwitchButtons>().forward = true;
		Next.GetComponent<SwitchButtons>().scrollViewLoader = Items;
		Previous = Add<SwitchButtons>(root, "Previous").gameObject;
		Previous.GetComponent<SwitchButtons>().scrollViewLoader = Items;

		var back = Add<ButtonHide>(root, "Back");
		Back = back.gameObject;
		back.testShow = show;
		back.scrollView = Items;
		// The true argument includes inactive objects, which is needed because the root is still
		// inactive here. The call must come after the tab loop so the tabs' checkers exist when it
		// runs.
		back.carShopUpdates = root.GetComponentsInChildren<CheckCarShopUpdates>(true);
		back.policeLines = Add<UISprite>(root, "PoliceLines").gameObject;
		// The root's CarShopBackButton is handed the Back object.
		Set(root.AddComponent<CarShopBackButton>(), "backButton", Back);

		Stats = Add<CarPropsSliderVisuals>(root, "Stats");
		Stats.slider1 = Add<UISlider>(Stats.gameObject, "Bonus");
		Stats.slider2 = Add<UISlider>(Stats.gameObject, "Fuel");
		Stats.slider3 = Add<UISlider>(Stats.gameObject, "Health");
		root.SetActive(true);
	}

	/// <summary>
	/// A Showable child that moves between the shared shown and hidden targets.
	/// </summary>
	static Showable Panel(GameObject root, string name, Transform shown, Transform hidden)
	{
		var panel = Add<Showable>(root, name);
		panel.showGO = shown.gameObject;
		panel.hideGO = hidden.gameObject;
		return panel;
	}
}
