/*
 * Keeps the saved achievement list and mission index and feeds race events into achievement and
 * day mission progress. On each race change it resets progress and subscribes to the new race's
 * points, near miss, oncoming lane and finish events. When an action's status changes,
 * achievements are reported to analytics, the social service and the popup, while day missions go
 * only to the popup. The object survives scene loads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UserActionsManager : SaveableMonobehaviour
{
    /// <summary>
    /// Shared checker instances; CheckerForType maps each checker type to one of them.
    /// </summary>
    public static IUserActionChecker oneRaceMaxChecker = new UserActionCheckerOneRace();

    public static IUserActionChecker sumChecker = new UserActionCheckerSum();

    public static IUserActionChecker oneRaceSumChecker = new UserActionCheckerSumOneRace();

    /// <summary>
    /// Set true whenever an achievement's status changes here; nothing in this class clears it.
    /// </summary>
    public static bool showLoginToGP;

    [SerializeField]
    private int missionIndex;

    [SerializeField]
    private List<UserAction> userActions = new List<UserAction>();

    public int MissionIndex
    {
        get { return this.missionIndex; }
    }

    public void IncreaseMission()
    {
        this.missionIndex++;
        // Flags the saveable state as changed after the index moves.
        this.MarkAsChanged();
    }

    public void RegisterEvent(UserActionCategory category, int count)
    {
        foreach (UserAction userAction in this.userActions)
        {
            if (this.UpdateProgress(userAction, category, count))
            {
                GameAnalyticsEvents.ReportAchievement(userAction);
                
                this.MarkAsChanged();
                SocialPlayer.TryToReport(userAction.achievementKey);

                ShowAchievementWindow("AchievementKey", userAction.Description);

                showLoginToGP = true;
            }
        }

        // Day missions come from the picked race mode, so when none is picked only achievements
        // progress.
        if (Race.pickRaceMode != null)
        {
            List<UserAction> dayMission = Race.pickRaceMode.userAction;
            foreach (UserAction userAction in dayMission)
            {
                if (this.UpdateProgress(userAction, category, count))
                {
                    ShowAchievementWindow("MissionCompletedKey", userAction.DescriptionDesc);
                }
            }
        }
    }

    private void ShowAchievementWindow(string localizationTitle, string text)
    {
        AchievementWindow achievment = AchievementWindow.Instance;
        if (achievment != null)
        {
            achievment.ShowAchievement(Localization.Get(localizationTitle), text);
        }
    }

    /// <summary>
    /// Only actions of the matching category are updated. The result is true when the update
    /// changed the status, so events that leave the status unchanged report nothing.
    /// </summary>
    private bool UpdateProgress(UserAction userAction, UserActionCategory category, int count)
    {
        if (userAction.category != category)
        {
            return false;
        }

        UserActionStatus prevStatus = userAction.Status;
        userAction.UpdateProgress(count);
        return prevStatus != userAction.Status;
    }

    public void UpdateActions()
    {
        foreach (UserAction userAction in this.userActions)
        {
            // Re-reports finished or bought achievements to the social service.
            if (userAction.Status == UserActionStatus.Bought || userAction.Status == UserActionStatus.Done)
            {
                SocialPlayer.TryToReport(userAction.achievementKey);
            }
        }
    }

    public static IUserActionChecker CheckerForType(UserActionCheckerType type)
    {
        switch (type)
        {
            case UserActionCheckerType.OneRaceMax:
                return oneRaceMaxChecker;
            case UserActionCheckerType.Sum:
                return sumChecker;
            case UserActionCheckerType.SumOneRace:
                return oneRaceSumChecker;
            default:
                // An unknown type throws instead of returning null.
                throw new NotImplementedException("Action for that type is not implemented");
        }
    }

    void Start()
    {
        DataModel.RaceManager.RaceChanged += RaceManagerOnRaceChanged;

        // Kept across scene loads, so the RaceChanged subscription stays in place.
        DontDestroyOnLoad(gameObject);
    }

    void RaceManagerOnRaceChanged(RaceManager raceManager, Race race)
    {
        this.Reset();
        // A near miss counts as 1 whatever its coin amount, and Finish is registered only when the
        // status becomes Finished.
        race.PointsChangedEvent += (r, points) => RegisterEvent(UserActionCategory.Points, points);
        race.NearMissMoneyChangedEvent += (r, coins) => RegisterEvent(UserActionCategory.NearMiss, 1);
        race.TimeOnLaneChangedEvent += (r, seconds) => RegisterEvent(UserActionCategory.OncomingLane, seconds);
        race.RaceStatusChanged += r => { if (r.Status == RaceState.Finished) RegisterEvent(UserActionCategory.Finish, 1); };
    }

    /// <summary>
    /// Each race change resets every achievement. Day mission actions are first set back to InProgress
    /// through the silent update, so they can change status again in the next race.
    /// </summary>
    private void Reset()
    {
        foreach (var action in this.userActions)
        {
            action.Reset();
        }

        if (Race.pickRaceMode != null)
        {
            foreach (var action in Race.pickRaceMode.userAction)
            {
                action.UpdateStatusSilent(UserActionStatus.InProgress);
                action.Reset();
            }
        }
    }

    /// <summary>
    /// Key under which the saveable state is stored.
    /// </summary>
    public override string keyToSave
    {
        get { return "actionsManager"; }
    }
}
