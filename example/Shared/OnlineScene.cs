// The online part of the start menu and the windows it opens, built in code, and the host's wait for
// the game server stand-in's answers.
using System;
using System.Diagnostics;
using System.Threading;
using ME;
using UnityEngine;
using static GameHost;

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
		Child(restore.gameObject, "Restore").AddComponent<ButtonRestoreProgress>().window = restore;
		var reward = Window(Windows.WindowType.RewardWindow);
		var ping = reward.gameObject.AddComponent<PingWindow>();
		ping.label = Child(reward.gameObject, "Label").AddComponent<UILabel>();
		ping.moneySprite = Child(reward.gameObject, "Money");
		Child(reward.gameObject, "Ok").AddComponent<ButtonHideWindow>().window = reward;
		Child(Window(Windows.WindowType.DownloadAssets).gameObject, "Download").AddComponent<DownloadAssetsButton>();
	}

	static Window Window(Windows.WindowType type)
	{
		return GameHost.Window(type.ToString()).GetComponent<Window>();
	}
}
