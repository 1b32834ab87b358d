// The online part of the start menu and the windows it opens, built in code, and the host's wait for
// the game server stand-in's answers.
using System;
using System.Diagnostics;
using System.Threading;
using ME;
using UnityEngine;

public static class OnlineScene
{
	// The stand-in server on 127.0.0.1 with a free port; the game's client is pointed at it.
	public static GameServer StartServer()
	{
		var server = new GameServer();
		HTTPClient.ServerUrl = server.Start();
		return server;
	}

	// The engine's web requests finish on their own thread: frames run until done() or the timeout.
	public static bool WaitFor(Func<bool> done, float seconds = 10)
	{
		var clock = Stopwatch.StartNew();
		while (clock.Elapsed.TotalSeconds < seconds)
		{
			Host.Frame();
			if (done())
				return true;
			Thread.Sleep(5);
		}
		return false;
	}

	// The start menu's online objects.
	public static void AddMenu()
	{
		var menu = new GameObject("Online");
		menu.AddComponent<GUIWaiter>();
		menu.AddComponent<PingManager>();
		menu.AddComponent<HighScoresBestSenders>();
		new GameObject("ButtonSaveCloud").AddComponent<ButtonSaveCloud>();
		new GameObject("ButtonNewAssets").AddComponent<DownloadNewAssets>();
	}

	public static void RegisterWindows()
	{
		Window(Windows.WindowType.WaitWindow);
		Window(Windows.WindowType.OkWindow);
		Window(Windows.WindowType.NoUpdatesAreAvailable);
		var restore = Window(Windows.WindowType.RestoreWindow);
		Child(restore, "Restore").AddComponent<ButtonRestoreProgress>().window = restore;
		var reward = Window(Windows.WindowType.RewardWindow);
		var ping = reward.gameObject.AddComponent<PingWindow>();
		ping.label = Child(reward, "Label").AddComponent<UILabel>();
		ping.moneySprite = Child(reward, "Money");
		Child(reward, "Ok").AddComponent<ButtonHideWindow>().window = reward;
		Child(Window(Windows.WindowType.DownloadAssets), "Download").AddComponent<DownloadAssetsButton>();
	}

	static Window Window(Windows.WindowType type)
	{
		var prefab = Host.NewPrefab(type.ToString());
		Host.RegisterResource("Windows/" + type, prefab);
		return prefab.AddComponent<Window>();
	}

	static GameObject Child(Window window, string name)
	{
		var child = new GameObject(name);
		child.transform.parent = window.transform;
		return child;
	}
}
