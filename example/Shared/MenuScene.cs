// What the menus would hold, built in code: the window prefabs that ME.Windows.Show opens from
// Resources "Windows/<type>", and the main menu's buttons, views and options.
using ME;
using UnityEngine;
using static GameHost;

public class MenuScene
{
	/// <summary>
	/// Product id shared by MoneyManager.productIds and CoinsBuyButton.key in Build, so the buy
	/// button's key names the same product that the manager lists, paired there with 5000 gold at
	/// index 0.
	/// </summary>
	public const string GoldPack = "gold_pack";

	public GameObject root;
	public GameObject options;
	public ShowWindowOnClick nameButton;
	/// <summary>
	/// Build assigns this the same UILabel as PlayerView.nameLabel, so writing through either
	/// reference changes one label.
	/// </summary>
	public UILabel nameLabel;
	/// <summary>
	/// Build assigns this the same UILabel as MoneyObserver.goldLabel, which sits on the observer's
	/// own "Gold" object.
	/// </summary>
	public UILabel goldLabel;
	public MusicOptions music;
	public SensitivityOptions sensitivity;
	public ReplayOptions replay;
	public ButtonFreeStuff freeGold;
	public CoinsBuyButton buyGold;
	public SocialLoginButton login;
	public SocialLoginButton achievements;
	public ButtonRate rate;
	public SendMailButton mail;
	public OpenUrlOnClick site;
	public F2PTimeManager freePlays;

	// The windows of the menus and the pause in a race; each has a close button.
	public static void RegisterWindows()
	{
		// Every window made through Window below also gets a "Close" button; the exit window adds
		// a "Quit" child carrying ApplicationQuit.
		Child(Window(Windows.WindowType.ExitWindow), "Quit").AddComponent<ApplicationQuit>();
		GameObject nameWindow = Window(Windows.WindowType.PlayerNameWindow);
		GameObject field = Child(nameWindow, "Name");
		// The UIInput goes on the same "Name" object as InputChangeName and is handed to it
		// directly, so the script does not have to look it up.
		field.AddComponent<InputChangeName>().input = field.AddComponent<UIInput>();
		Child(nameWindow, "Never").AddComponent<ButtonShowNever>().prefsKey = "changeName";
		Window(Windows.WindowType.VipWindow).AddComponent<VipWindowOnDestroy>();
		Child(Window(Windows.WindowType.GamePause), "Resume").AddComponent<Unpause>();
		// The OK and wait windows get only the close button that Window adds.
		Window(Windows.WindowType.OkWindow);
		Window(Windows.WindowType.WaitWindow);
	}

	// The main menu in the scene loaded now; the options panel starts closed.
	public static MenuScene Build()
	{
		// root is set in the initializer because each Add call below puts its object under
		// menu.root.
		var menu = new MenuScene { root = new GameObject("Menu") };
		Add<MainMenuBackButton>(menu, "BackKey");
		Add<GUIWaiter>(menu, "Waiter");
		Add<ChangePlayerName>(menu, "NamePrompt");
		Add<VipWindowController>(menu, "Vip");
		Add<RateMeController>(menu, "RateMe").storeUrl = "market://details?id=example.studio.racer";
		MoneyManager money = Add<MoneyManager>(menu, "Money");
		money.productIds = new[] { GoldPack };
		money.goldAmounts = new[] { 5000 };
		menu.freePlays = Add<F2PTimeManager>(menu, "FreePlays");

		PlayerView player = Add<PlayerView>(menu, "Player");
		// A chained assignment: the menu and the player view hold one shared name label.
		menu.nameLabel = player.nameLabel = Child(player.gameObject, "Name").AddComponent<UILabel>();
		player.levelLabel = Child(player.gameObject, "Level").AddComponent<UILabel>();
		player.goldLabel = Child(player.gameObject, "Gold").AddComponent<UILabel>();
		player.carsLabel = Child(player.gameObject, "Cars").AddComponent<UILabel>();
		MoneyObserver gold = Add<MoneyObserver>(menu, "Gold");
		menu.goldLabel = gold.goldLabel = gold.gameObject.AddComponent<UILabel>();

		menu.nameButton = Add<ShowWindowOnClick>(menu, "ChangeName");
		menu.nameButton.windowType = Windows.WindowType.PlayerNameWindow;
		menu.freeGold = Add<ButtonFreeStuff>(menu, "FreeGold");
		menu.buyGold = Add<CoinsBuyButton>(menu, "BuyGold");
		menu.buyGold.key = GoldPack;
		menu.login = Add<SocialLoginButton>(menu, "Login");
		menu.login.hideIfLogined = true;
		// Same component type as login, told apart only by the openAchievements flag set below.
		menu.achievements = Add<SocialLoginButton>(menu, "Achievements");
		menu.achievements.openAchievements = true;
		PlatformEnabler android = menu.achievements.gameObject.AddComponent<PlatformEnabler>();
		android.platform = RuntimePlatform.Android;
		android.on = true;
		menu.rate = Add<ButtonRate>(menu, "Rate");
		menu.mail = Add<SendMailButton>(menu, "Mail");
		menu.site = Add<OpenUrlOnClick>(menu, "Site");
		menu.site.urlString = "https://studio.example";

		menu.options = Child(menu.root, "Options");
		// The panel is deactivated before its option components are added, so their Unity Awake
		// and OnEnable wait until the panel is first shown.
		menu.options.SetActive(false);
		menu.music = menu.options.AddComponent<MusicOptions>();
		menu.music.musicSlider = Child(menu.options, "Music").AddComponent<UISlider>();
		menu.music.soundSlider = Child(menu.options, "Sound").AddComponent<UISlider>();
		menu.sensitivity = menu.options.AddComponent<SensitivityOptions>();
		menu.sensitivity.slider = Child(menu.options, "Sensitivity").AddComponent<UISlider>();
		menu.replay = menu.options.AddComponent<ReplayOptions>();
		menu.replay.toHide = Child(menu.options, "Replay");
		// The toggle sits on the same "Replay" object that toHide refers to.
		menu.replay.toggle = menu.replay.toHide.AddComponent<UIToggle>();
		return menu;
	}

	/// <summary>
	/// Fetches the prefab by the enum's name and wires a new "Close" child's ButtonHideWindow to
	/// the prefab's Window component; if the prefab has no Window, GetComponent returns null and
	/// that field stays null.
	/// </summary>
	static GameObject Window(Windows.WindowType type)
	{
		GameObject prefab = GameHost.Window(type.ToString());
		Child(prefab, "Close").AddComponent<ButtonHideWindow>().window = prefab.GetComponent<Window>();
		return prefab;
	}

	/// <summary>
	/// A new child of menu.root with the given name, carrying a new T.
	/// </summary>
	static T Add<T>(MenuScene menu, string name) where T : Component
	{
		return Child(menu.root, name).AddComponent<T>();
	}
}
