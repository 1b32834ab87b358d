// One play session: the host's part of the engine for the game's scripts, printed as it goes.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// The saved progress stays in one folder, so a second run shows the first one's progress.
		string data = Path.Combine(Path.GetTempPath(), "game-example-data");
		Directory.CreateDirectory(data);
		GameHost.NewWorld(data);
		OnlineSession.StartServer();
		GameHost.Boot();
		var player = DataModel.PlayerInfo;
		Console.WriteLine("Started: " + player.PlayerName + ", level " + player.Level + ", " + player.Gold + " gold, car " + DataModel.Inventory.CurrentCar.id);
		StartSession.Run();
		MenuSession.Run();
		MissionSession.Run();
		RaceSession.Run();
		TrafficSession.Run();
		FinishSession.Run();
		ShopSession.Run();
		OnlineSession.Run();
		EffectsSession.Run();
		OnlineSession.StopServer();
		Console.WriteLine("Saved: " + DataModel.PlayerInfo.SaveLocal().Length + " bytes of player data");
	}
}
