/*
 * Gives lazy access to the scene's MissionManager. CurrentMission picks a StarMission by
 * DataModel.ActionsManager.MissionIndex, and IncreaseMission advances that index only when the
 * finished pick is the current mission's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class MissionManager : MonoBehaviour
{

    private static MissionManager instance;

	public List<StarMission> starMissions;

    public static MissionManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<MissionManager>();
            }
            return instance;
        }
    }

    public void IncreaseMission(PickRaceMode pick)
    {
        var currentMission = CurrentMission;
        if (currentMission.pickRace == pick)
        {
            DataModel.ActionsManager.IncreaseMission();
        }
    }
	
	public static StarMission CurrentMission
	{
		get 
		{
            var index = DataModel.ActionsManager.MissionIndex;			
			var missions = Instance.starMissions;
			// The index is clamped to the last entry: with 5 missions, index 7 returns the fifth,
			// so the final mission repeats.
			if(index>=missions.Count)
				index=missions.Count-1;
			
			return missions[index];
		}
	}
}

[Serializable]
public class StarMission
{
	public int minLevel;
    
    public PickRaceMode pickRace;
    
    public int goldForMission;
}
