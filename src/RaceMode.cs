/*
 * Drives the goal display and finish logic of a race from its PickRaceMode. Init sets traffic and
 * pursuit. For anything but free ride, it also subscribes to distance changes, to each user
 * action's status and to the time-trial timeout. Reaching the distance or running out of time
 * calls FinishRace, and Update opens the finish window a second later. Stars scores the race from
 * Race.pickRaceMode and the static failedTime flag.
 */
using UnityEngine;

public class RaceMode : MonoBehaviour
{
    private const float TICK_TIME = 0.5f;

    public GameObject root;
    public UILabel distanceGUI;
    public UISlider distanceSlider;
    public CopStarsGuiManager copsManager;
    public TimeTrialTimer trialTimer;
    private float timeLimit;
    private float kilometersNow;
    private PickRaceMode pickRace;
    /// <summary>
    /// finished and called together make Update open the finish window only once.
    /// </summary>
    private bool finished = false;
    private bool called = false;
    private float finishTime;

    public Color successColor = Color.green;
    public Color failColor = Color.red;
    public UISlider copSlider;

    /// <summary>
    /// Static so that Stars can read it; Start clears it for each race.
    /// </summary>
    private static bool failedTime = false;

    
    void Start()
    {
        Init(Race.pickRaceMode);
        failedTime = false;
	}

    public void Init(PickRaceMode race)
    {
        pickRace = race;
        if (race != null)
        {
            TrafficGenerator.instance.TrafficDensity = race.trafficDensity;
            TrafficGenerator.instance.TrafficSpeed = race.trafficSpeed;
            if (pickRace.copsEnabled)
            {
                GamePlayManager.instance.SetPursuitLevel(race.pursuitLevel);
            }
        }

        // With no race or in free ride, the whole goal UI is hidden and no events are subscribed.
        if (race == null || race.missionType == Constants.MissionType.FreeRide )
        {
            root.SetActive( false );
            return;
        }

        timeLimit = race.time;

        InitView();

        if ((race.missionType & Constants.MissionType.Distance) > 0)
        {
            DataModel.RaceManager.CurrentRace.DistanceChangedEvent += CurrentRaceOnDistanceChangedEvent;
            UpdateDistanceView();
        }

        foreach (var action in race.userAction)
        {
            action.StatusChangedEvent += CheckFinished;
        }

        if ((race.missionType & Constants.MissionType.Time) > 0 )
        {
            // The timeout marks the time as failed for Stars and ends the race even if the
            // distance was not reached.
            trialTimer.TimeTrialTimeIsOut += obj =>
                {
                    failedTime = true;
                    trialTimer.TimerLabel.color = failColor;
                    distanceGUI.color = failColor;
                    FinishRace();
                };
            trialTimer.SetTimeToDrive(timeLimit);
        }
    }

    private void CheckFinished(UserAction action)
    {
    }

    void OnDestroy()
    {
        var userActions = Race.pickRaceMode == null ? null : Race.pickRaceMode.userAction;
        if (userActions == null)
        {
            return;
        }

        foreach (var action in userActions)
        {
            action.StatusChangedEvent -= CheckFinished;
        }

		if ( (pickRace.missionType & Constants.MissionType.Distance)>0 )
		{
			DataModel.RaceManager.CurrentRace.DistanceChangedEvent -= CurrentRaceOnDistanceChangedEvent;
		}
    }

    private void CurrentRaceOnDistanceChangedEvent(Race race)
    {
        if ( !failedTime )
        {
            // Once time has failed, the shown distance stops advancing; it is capped at the
            // target, e.g. 20.4 of 20 km shows 20.
            kilometersNow = Mathf.Min(pickRace.kilometers, race.Distance);
        }
        UpdateDistanceView();

        // The IsFinished check keeps a later distance update from finishing the race again.
        if (race.Distance >= pickRace.kilometers && !race.IsFinished)
        {
            FinishRace();
        }
    }

    private void FinishRace()
    {
        DataModel.RaceManager.FinishRace();
        finished = true;
        GamePlayManager.instance.FinishEffect();
        // Real time keeps the one-second wait in Update independent of Time.timeScale.
        finishTime = Time.realtimeSinceStartup;
    }

    private void UpdateDistanceView()
    {
        // Two decimals each, e.g. "12.50/20.00"; the slider gets the fraction, here 0.625.
        distanceGUI.text = string.Format("{0}/{1}", kilometersNow.ToString("F2"), pickRace.kilometers.ToString("F2"));
        distanceSlider.value = kilometersNow / pickRace.kilometers;

        // On reaching the target the timer stops, and the labels turn successColor only if time
        // has not already failed.
        if (pickRace.kilometers <= kilometersNow)
        {
            trialTimer.shouldCount = false;
            if (!failedTime)
            {
                trialTimer.TimerLabel.color = successColor;
                distanceGUI.color = successColor;
            }
        }
    }

    private void InitView()
    {
        distanceGUI.gameObject.SetActive((pickRace.missionType & Constants.MissionType.Distance) > 0);
        trialTimer.gameObject.SetActive((pickRace.missionType & Constants.MissionType.Time) > 0);
        copSlider.gameObject.SetActive(pickRace.copsEnabled);
    }

    void Update()
    {
        if ( !finished || called )
        {
            return;
        }
        // Once more than one real second has passed since FinishRace, the finish window is
        // requested, and only once.
        if (Time.realtimeSinceStartup - finishTime > 1)
        {
            called = true;
            ReviveManager.Instance.HideAndShowFinishWindow(true);
        }
    }

    /// <summary>
    /// Free ride starts at 1, and any other mode gets 1 for reaching the distance. Reaching the
    /// distance without a timeout adds 1 more. A score of zero ignores actions; otherwise each Done
    /// action adds 1 and the total is capped at 3, e.g. 2 plus two done actions gives 3.
    /// </summary>
    public static int Stars
    {
        get
        {
            var currentRace = DataModel.RaceManager.CurrentRace;
            PickRaceMode race = Race.pickRaceMode;
            int count = 0;

            if ( race.missionType == Constants.MissionType.FreeRide )
            {
                count = 1;
            }
            else if (currentRace.Distance >= race.kilometers)
            {
                count++;
            }

            
            if ( !failedTime && currentRace.Distance >= race.kilometers )
            {
                count ++;
            }
            
            if (count == 0)
            {
                return 0;
            }

            var userActions = race.userAction;
            foreach (var action in userActions)
            {
                if (action.Status == UserActionStatus.Done)
                {
                    count++;
                }
            }

            return Mathf.Clamp(count, 0, 3);
        }
    }
}
