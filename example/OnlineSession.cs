// The session's part for the online services: the stand-in game server, registration and profile, cloud save and
// restore, highscores, server rewards, the new assets check and a server answering errors.
using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.MiniJSON;
using ME;
using UnityEngine;

public static class OnlineSession
{
	static GameServer server;

	// Before the game boots, so that every request of the session goes to the stand-in.
	public static void StartServer()
	{
		server = OnlineScene.StartServer();
	}

	public static void Run()
	{
		PlayerInfo player = DataModel.PlayerInfo;
		bool? sent = null;
		GameServerClient.SendProfile(ok => sent = ok);
		OnlineScene.WaitFor(() => sent != null);
		var profile = server.Profiles[player.UID];
		Console.WriteLine("Online: registered " + player.IsRegistered + (server.Registered.Contains(player.UID) ? " (this run)" : " (in an earlier run)")
			+ ", profile sent: " + profile["account"] + ", version " + profile["version"]);

		OnlineScene.RegisterWindows();
		server.QueueGold(300);
		server.QueueGold(200);
		int gold = player.Gold;
		OnlineScene.AddMenu();
		OnlineScene.WaitFor(() => Reward() != null && DataModel.RaceManager.bestStats.All(s => s.saved));
		var rewards = new List<string>();
		for (var reward = Reward(); reward != null; reward = Reward())
		{
			rewards.Add(reward.label.text);
			reward.transform.Find("Ok").SendMessage("OnClick");
			Host.Frames(2);
			// One reward window a ping: the next ping shows a reward that waits.
			if (PingManager.rewards.Count > 0)
			{
				UnityEngine.Object.FindObjectOfType<PingManager>().Ping();
				OnlineScene.WaitFor(() => Reward() != null);
			}
		}
		Console.WriteLine("Server rewards: " + string.Join(" then ", rewards) + " gold, one window a ping; gold " + gold + " -> " + player.Gold);

		List<object> list = null;
		GameServerClient.LoadHighscores(r => list = (Json.Deserialize(r.value) as Dictionary<string, object>)["highscore"] as List<object>);
		OnlineScene.WaitFor(() => list != null);
		Console.WriteLine("Highscores: all best results saved " + DataModel.RaceManager.bestStats.All(s => s.saved) + "; the server lists "
			+ (list.Count == 0 ? "none new this run" : string.Join(", ", list.Cast<Dictionary<string, object>>().Select(h => h["hsid"] + " " + h["highscore"]))));

		UnityEngine.Object.FindObjectOfType<ButtonSaveCloud>().SendMessage("OnClick");
		OnlineScene.WaitFor(() => !DataModel.dataModelChanged);
		Console.WriteLine("Cloud save: " + server.Saves[player.UID].Length + " bytes on the server");
		// The window the game offers when registering finds this player's data on the server.
		var restore = Windows.Show(Windows.WindowType.RestoreWindow);
		restore.GetComponentInChildren<ButtonRestoreProgress>().SendMessage("OnClick");
		OnlineScene.WaitFor(() => restore == null);
		Console.WriteLine("Restore: " + player.Gold + " gold, " + DataModel.Inventory.boughtCars.Count + " car(s), level " + player.Level + " back from the cloud");

		// The check only: a download is recorded under the server's address, and the stand-in's changes with each run.
		server.AddAsset("/assets/car_CarZonda.unity3d", new byte[] { 1 });
		UnityEngine.Object.FindObjectOfType<DownloadNewAssets>().SendMessage("OnClick");
		OnlineScene.WaitFor(() => Windows.GetLastWindow() != null && !Windows.GetLastWindow().name.StartsWith("WaitWindow"));
		Console.WriteLine("New assets: " + Windows.GetLastWindow().name.Replace("(Clone)", "") + " offers " + string.Join(", ", DownloadNewAssets.assetsList.Select(AssetsLoader.GetIdFromUrl)));
		Windows.GetLastWindow().Hide(0);
		Host.Frame();

		server.AnswerErrors = true;
		bool? saved = null;
		GameServerClient.Save("{}", ok => saved = ok);
		OnlineScene.WaitFor(() => saved != null);
		Console.WriteLine("Server answering errors: cloud save " + (saved == true ? "done" : "failed") + ", still " + server.Saves[player.UID].Length + " bytes there");
		server.AnswerErrors = false;
	}

	// The reward window on screen, once it has taken its reward.
	static PingWindow Reward()
	{
		var window = UnityEngine.Object.FindObjectOfType<PingWindow>();
		return window != null && window.label.text != "" ? window : null;
	}

	public static void StopServer()
	{
		server.Stop();
	}
}
