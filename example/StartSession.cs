// The session's part for the game's start.
using System;
using UnityEngine;

public static class StartSession
{
	public static void Run()
	{
		StartScene.Register();
		Loading.LoadScene("StartMenu");
		Host.Frame();
		PlayerView view = StartScene.PlayerView;
		Console.WriteLine("Start menu: " + view.nameLabel.text + ", level " + view.levelLabel.text + ", " + view.goldLabel.text + " gold, "
			+ view.carsLabel.text + " car(s); gold counter " + StartScene.MoneyObserver.goldLabel.text);
		StartScene.FreeStuff.gameObject.SendMessage("OnClick");
		Console.WriteLine("Watched a free video: gold counter " + StartScene.MoneyObserver.goldLabel.text);

		// The device id demo's object, and its two buttons pressed one after the other.
		var demo = new GameObject("OpenUDID").AddComponent<Cshp_Demo_OpenUDID>();
		Host.Frame();
		Console.WriteLine("Device id demo: " + demo.gameObject.guiText.text);
		foreach (string button in new[] { "Set Opt Out, then Get Value", "Set Dont Opt Out, then Get Value" })
		{
			Host.PressGuiButton(button);
			Host.Frame();
			Console.WriteLine("Device id demo: " + demo.gameObject.guiText.text);
		}
	}
}
