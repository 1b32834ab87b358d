/*
 * Returns true only if gold reaches money, the car is owned, the level reaches level and every
 * additional id is owned; an empty id list adds no condition. &= evaluates every check, even after
 * one fails.
 */
using System;
using UnityEngine;

[Serializable]
public class MissionPrerequsite
{
	public int money;
	public string carId=string.Empty;
	public string[] additionalIds = new string[]{};
	public int level;
	
	public bool IsPrerequisiteCompleted()
	{
		bool result = DataModel.PlayerInfo.Gold >= money;
		result &= DataModel.Inventory.IsCarInInventory(carId);
		result &= DataModel.PlayerInfo.Level >= level;
		foreach (var id in additionalIds)
		{
			result &= DataModel.Inventory.IsItemInInventory(id);  
		}
		return result;
	}
}
