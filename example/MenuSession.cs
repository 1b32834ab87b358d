// The session's part for the menu: windows and the back key, the name, options, gold, services and free plays.
using System;
using ME;
using UnityEngine;

public static class MenuSession
{
	public static void Run()
	{
		MenuScene.RegisterWindows();
		MenuScene menu = MenuScene.Build();
		Host.Frame();
		// Last gives null when no window is open, printed as "no window".
		Console.WriteLine("Main menu: " + (Last() ?? "no window") + " at start (name prompt and VIP offer wait for races)");

		Click(menu.nameButton.gameObject);
		Transform field = Windows.GetLastWindow().transform.Find("Name");
		string name = field.GetComponent<UIInput>().value;
		// The name is only submitted when the field still holds "Player", so a name saved by an
		// earlier run in the same data folder is kept.
		if (name == "Player")
			field.SendMessage("SubmitFinished", "Racer");
		// The message reads the answer back from the PlayerPrefs key "changeName".
		Click(Windows.GetLastWindow().transform.Find("Never").gameObject);
		Console.WriteLine("Name window: field shows " + name + ", name now " + DataModel.PlayerInfo.PlayerName + ", never ask again: " + PlayerPrefs.GetInt("changeName"));
		// The first back key is expected to close the name window, the second to open the window
		// whose Quit and Close buttons are clicked below.
		Back();
		Console.WriteLine("Back key: " + (Last() ?? "window closed"));
		Back();
		Console.WriteLine("Back key: " + Last() + " opened");
		Click(Windows.GetLastWindow().transform.Find("Quit").gameObject);
		Click(Windows.GetLastWindow().transform.Find("Close").gameObject);
		Console.WriteLine("Quit: device asked to quit " + Host.QuitCalled + "; Close: " + (Last() ?? "window closed"));

		// The panel is activated so its controls act on clicks; after one frame the values are
		// read back from PlayerPrefs, where they are saved.
		menu.options.SetActive(true);
		menu.music.OnClickMinusMusic();
		menu.sensitivity.OnClickPlus();
		Host.Frame();
		Console.WriteLine("Options: music " + PlayerPrefs.GetFloat("music_volume").ToString("0.0") + ", sound " + menu.music.soundSlider.value.ToString("0.0")
			+ ", sensitivity " + PlayerPrefs.GetFloat("control_sensitivity").ToString("0.0") + ", replays " + (menu.replay.toggle.value ? "on" : "off") + " (saved)");
		menu.options.SetActive(false);

		int gold = DataModel.PlayerInfo.Gold;
		// gold is read before the click so the label afterwards shows whether the store's answer
		// changed it.
		menu.buyGold.SendMessage("OnClick");
		Console.WriteLine("Buy 5000 gold: store answers unpaid, gold " + gold + " -> " + menu.goldLabel.text + ", paid once " + DataModel.PlayerInfo.PaidOnce);

		menu.login.SendMessage("OnClick");
		menu.achievements.SendMessage("OnClick");
		menu.rate.SendMessage("OnClick");
		menu.mail.SendMessage("OnClick");
		menu.site.SendMessage("OnClick");
		Console.WriteLine("Social: logged in " + SocialPlayer.IsLogined + ", achievements shown " + SocialPlayer.achievementsShown + "; opened " + Host.OpenedUrls.Count + " pages: "
			+ string.Join(", ", Host.OpenedUrls.ConvertAll(u => u.Substring(0, u.IndexOf(':')))));
		new GameObject("LastReplay").AddComponent<PlayRecordOnClick>().SendMessage("OnClick");
		Console.WriteLine("Last replay: " + (Everyplay.playedRecordings > 0 ? "played" : "none recorded yet"));

		int plays = menu.freePlays.Value;
		// Use(1) reports whether a play could be spent; plays keeps the count from before it.
		bool spent = menu.freePlays.Use(1);
		Console.WriteLine("Free plays: " + plays + " of " + (int)menu.freePlays.Size + (spent ? ", one spent: " + (int)menu.freePlays.Value : ", none left") + " (one back every 15 minutes)");
	}

	/// <summary>
	/// The top window's name without the "(Clone)" that Unity adds to instances, or null when none
	/// is open.
	/// </summary>
	static string Last()
	{
		Window window = Windows.GetLastWindow();
		return window == null ? null : window.name.Replace("(Clone)", "");
	}

	/// <summary>
	/// Press and release both come before the single frame that follows.
	/// </summary>
	static void Back()
	{
		Host.PressKey(KeyCode.Escape);
		Host.ReleaseKey(KeyCode.Escape);
		Host.Frame();
	}

	/// <summary>
	/// One frame after each click, so the window it opens or closes is in place before the next
	/// GetLastWindow.
	/// </summary>
	static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Host.Frame();
	}
}
