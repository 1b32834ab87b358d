// Stand-in for the game's analytics service: each event is recorded in events instead of being sent.
using System.Collections.Generic;

public static class GameAnalyticsEvents
{
    public static readonly List<string> events = new List<string>();

    public static void BoughtBooster(BoosterType type)
    {
        events.Add("BoughtBooster " + type);
    }

    public static void ReportAchievement(UserAction action)
    {
        events.Add("ReportAchievement " + action.id);
    }

    public static void ReportCarCollide()
    {
        events.Add("ReportCarCollide");
    }

    public static void ReportCheater()
    {
        events.Add("ReportCheater");
    }

    public static void ReportCollideTotal()
    {
        events.Add("ReportCollideTotal");
    }

    public static void ReportFinish(Race race, int stars)
    {
        events.Add("ReportFinish " + stars);
    }

    public static void ReportNearMiss()
    {
        events.Add("ReportNearMiss");
    }

    public static void ReportOnComingLane(int delta)
    {
        events.Add("ReportOnComingLane " + delta);
    }

    public static void ReportPoints(int delta)
    {
        events.Add("ReportPoints " + delta);
    }

    public static void ReportRevive(ReviveReason reason)
    {
        events.Add("ReportRevive " + reason);
    }

    public static void ReportСarCrash()
    {
        events.Add("ReportCarCrash");
    }

    public static void ReportСarCrashNoFuel()
    {
        events.Add("ReportCarCrashNoFuel");
    }

    public static void SendMail()
    {
        events.Add("SendMail");
    }

    public static void ShowVip()
    {
        events.Add("ShowVip");
    }
}
