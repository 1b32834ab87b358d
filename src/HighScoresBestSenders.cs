/*
 * On scene start, pushes each unsaved best result to the server and saves the race data locally. A
 * stat's index gives its race id through RaceManager.MapForResult. The callback stores whether the
 * server accepted the score, then saves locally again.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighScoresBestSenders : MonoBehaviour
{
    void Start()
    {
        bool mustSave = false;
        List<BestStats> bestStats = DataModel.RaceManager.bestStats;
        string userInformation = DataModel.PersonalizationManager.UserInformation;
        for (int i = 0; i < bestStats.Count; i++)
        {
            BestStats stat = bestStats[i];
            if (stat.saved)
            {
                continue;
            }

            string raceId = RaceManager.MapForResult(i);
            float highScore = stat.points;
            // The float points are truncated to int, so 1234.9 is sent as 1234.
            GameServerClient.PushHighscore(raceId, (int) highScore, userInformation, (result) =>
            {
                stat.saved = result;
                DataModel.RaceManager.SaveLocal ();
            } );

            mustSave = true;
        }

        if (mustSave)
        {
            DataModel.RaceManager.SaveLocal ();
        }
    }
}
