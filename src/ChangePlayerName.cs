/*
 * Prompts for a player name at most once per start, after more than two races, if the default name
 * "Player" is still in use and no change was recorded.
 */
using UnityEngine;
using ME;
using System;

public class ChangePlayerName : MonoBehaviour {
	private const string CHANGE_NAME = "changeName";
	/// <summary>
	/// Static, so the count persists across scene loads.
	/// </summary>
	public static int racesCount = 0;
	void Start () {
		if(Application.platform == RuntimePlatform.WP8Player) {
			return;
		}

		bool hasChangedName = PlayerPrefs.GetInt(CHANGE_NAME, 0) == 1;
		bool hasName = !DataModel.PlayerInfo.PlayerName.Equals("Player");
		if(!hasName && !hasChangedName && racesCount > 2) {
			Windows.Show(Windows.WindowType.PlayerNameWindow);
		}
	}
}	
