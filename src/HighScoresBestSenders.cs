using System.Collections.Generic;
using UnityEngine;

public class HighScoresBestSenders : MonoBehaviour
{
    void Start()
    {
        bool mustSave = false;
        List<BestStats> list = DataModel.RaceManager.bestStats;
        string userInformation = DataModel.PersonalizationManager.UserInformation;
        for (int i = 0; i < list.Count; i++)
        {
            BestStats stat = list[i];
            if (stat.saved)
            {
                continue;
            }

            string req = RaceManager.MapForResult(i);
            float highScore = stat.points;
            GameServerClient.PushHighscore(req, (int) highScore, userInformation, (result) =>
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
