/*
 * Tells from the loaded level's name whether the car shop is open or a race map is loaded,
 * matching the result name of each RaceMap.
 */
using System;
using UnityEngine;

namespace Constants
{
	public static class Scenes
	{
		public static bool IsInGame()
		{
			foreach (RaceMap map in Enum.GetValues(typeof(RaceMap)))
			{
				if (RaceManager.MapForResult(map) == Application.loadedLevelName)
					return true;
			}
			return false;
		}

		public static bool IsInCarShop()
		{
			return Application.loadedLevelName == "CarShop";
		}
	}
}
