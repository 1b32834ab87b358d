/*
 * Builds a copy of a template UserAction whose requirement is drawn at random from the band for
 * the given difficulty, optionally scaled by the race's kilometers.
 */
using System;

using UnityEngine;

[Serializable]
public class MissionAdditionalAction
{
	public UserAction userAction;
    public int minValue;
    public int easyValue;
    public int hardValue;
    public int maxValue;
    public int nowValue;     

	public bool multiplyByDistance;

    public UserAction ActionWithDifficulty(PickRaceMode pickRace, Constants.MissionDifficulty difficulty)
    {
        // Any difficulty outside the three cases keeps hardValue.
        int result = hardValue;

		switch (difficulty)
		{
		case Constants.MissionDifficulty.Easy:
			// Unity's integer Random.Range excludes the max, so Easy yields minValue..easyValue-1.
			result = UnityEngine.Random.Range(minValue, easyValue);
			break;
		case Constants.MissionDifficulty.Medium:
			result = UnityEngine.Random.Range(easyValue, hardValue);
			break;
		case Constants.MissionDifficulty.Hard:
			result = UnityEngine.Random.Range(hardValue, maxValue);
			break;   
		}

		if(multiplyByDistance)
			result = (int)(result * pickRace.kilometers);

        UserAction resultAction = userAction.Clone();
        resultAction.requirement=result;

        return resultAction;
    }
}
