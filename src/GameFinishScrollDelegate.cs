/*
 * Supplies the rows of the race results list, each a caption, a value and an optional money amount
 * taken from the current race. Enabling it ends the race, stops an active Everyplay recording with
 * race stats as metadata, and may show an ad. Start fills the list. On star missions, Start also
 * hides restart and advances the mission when at least one star was earned.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameFinishScrollDelegate : ScrollViewDelegate
{
    public ScrollItemPropertyView prefab;

    public GameObject restartGO;

    private bool initialized;
    private List<ItemProperty> itemProperties;
    
    private int racePoints;

    public void OnEnable()
    {
        // FinishRace runs on every enable, before the stats below are read.
        DataModel.RaceManager.FinishRace();

        // The metadata goes onto the running recording, so it is set before StopRecording.
        if (Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && Everyplay.IsRecording())
        {
            // race stats
            Everyplay.SetMetadata("Distance", DataModel.RaceManager.CurrentRace.Distance);
            Everyplay.SetMetadata("Score", DataModel.RaceManager.CurrentRace.PointsWithBonus);
            Everyplay.SetMetadata("Cash earned", DataModel.RaceManager.CurrentRace.Gold);
            Everyplay.SetMetadata("Player name", DataModel.PlayerInfo.PlayerName);

            Everyplay.StopRecording();
        }

        ShowFullScreenAds.ShowAdsOnCount();
    }

    private void Start()
    {
        this.UpdateView();

        PickRaceMode pickRaceMode = Race.pickRaceMode;
        if (pickRaceMode.starMission)
        {
            this.restartGO.SetActive(false);

            if (RaceMode.Stars > 0)
            {
                MissionManager.Instance.IncreaseMission(pickRaceMode);
            }
        }
    }

    /// <summary>
    /// Rebuilds the rows, then updates the social player; DoublePointsFinishGame calls this after
    /// doubling the bonuses.
    /// </summary>
    public void UpdateView()
    {
        this.Init();
        SocialPlayer.UpdateOnFinish();
    }

    public void Init()
	{
        Race race = DataModel.RaceManager.CurrentRace;

        float carBonus = race.car.CarBonus;

        // The rows come in a fixed order: distance, time at speed, oncoming lane, near misses and
        // prestige, then pursuit when cops are enabled. The extra gold and extra points rows come
        // last, which DoublePointsFinishGame relies on.
        this.itemProperties = new List<ItemProperty>
		{
            new ItemProperty(Localization.Get("DistanceStatisticsKey"), race.Distance.ToString("F2"), race.DistanceMoney.ToString()),
            new ItemProperty(Localization.Get("TimeSpeedStatisticsKey"), race.TimeOnSpeed.ToString("F2"), race.TimeOnSpeedMoney.ToString()),
            new ItemProperty(Localization.Get("OncomingLaneStatKey"), race.TimeOnLane.ToString("F2"), race.TimeOnLaneMoney.ToString()),
            new ItemProperty(Localization.Get("NearmissStatKey"), race.nearMissCombos.ToString(), race.NearMissMoney.ToString()),
            new ItemProperty(Localization.Get("PrestigeStatKey"), carBonus.PlusPercent(), null),
		};

        if (Race.pickRaceMode.copsEnabled)
        {
            itemProperties.Add(new ItemProperty(Localization.Get("PursuitStatKey"), 
                Race.pickRaceMode.pursuitLevel.ToString(), race.PursuitGold.ToString()));
        }

        var combos = Race.raceCombos;
        itemProperties.Add(new ItemProperty(Localization.Get("ExtraGoldKey"), combos.goldBonus.PlusPercent(), null));
        itemProperties.Add(new ItemProperty(Localization.Get("ExtraPointsKey"), combos.pointsBonus.PlusPercent(), null));
        
        this.initialized = true;
	}

    public override int Count
    {
        get
        {
            // Init runs lazily if the list asks for its count before Start.
            if (!this.initialized)
            {
                this.Init();
            }

            return this.itemProperties.Count;
        }
    }

    public override GameObject ObjectAtIndex(int index)
	{
        // Each call instantiates a new row view from the prefab; index must be below Count.
        ScrollItemPropertyView item = Instantiate(this.prefab) as ScrollItemPropertyView;
        item.Init(this.itemProperties[index]);
		return item.gameObject;
	}
}
