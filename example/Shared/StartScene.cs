// The "StartMenu" scene as the engine would load it: the player's view, the gold counter and the
// free gold button beside it.
using UnityEngine;

public static class StartScene
{
	public static PlayerView PlayerView;
	public static MoneyObserver MoneyObserver;
	public static ButtonFreeStuff FreeStuff;

	public static void Register()
	{
		Host.RegisterScene("StartMenu", Build);
	}

	public static void Build()
	{
		PlayerView = new GameObject("PlayerView").AddComponent<PlayerView>();
		PlayerView.nameLabel = Label("Name");
		PlayerView.levelLabel = Label("Level");
		PlayerView.goldLabel = Label("Gold");
		PlayerView.carsLabel = Label("Cars");
		MoneyObserver = new GameObject("MoneyObserver").AddComponent<MoneyObserver>();
		MoneyObserver.goldLabel = Label("GoldCounter");
		FreeStuff = new GameObject("FreeStuff").AddComponent<ButtonFreeStuff>();
	}

	static UILabel Label(string name)
	{
		return new GameObject(name).AddComponent<UILabel>();
	}
}
