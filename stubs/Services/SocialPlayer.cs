// Stand-in for the social sign-in and achievements service: Login signs in at once, and achievements reported while signed in are recorded.
using System;
using System.Collections.Generic;

public static class SocialPlayer
{
    public static readonly List<string> reportedAchievements = new List<string>();
    public static int achievementsShown;
    public static int finishesPosted;

    public static bool IsLogined { get; private set; }

    public static void Login(Action<bool> callback)
    {
        IsLogined = true;
        if (callback != null)
            callback(true);
    }

    public static void OpenAchievements()
    {
        if (IsLogined)
            achievementsShown++;
    }

    public static void TryToReport(string achievementKey)
    {
        if (IsLogined && !string.IsNullOrEmpty(achievementKey))
            reportedAchievements.Add(achievementKey);
    }

    public static void UpdateOnFinish()
    {
        if (IsLogined)
            finishesPosted++;
    }
}
