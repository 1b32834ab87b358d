/*
 * Keeps the race HUD in step with the current Race. Start subscribes to four race events and draws
 * the initial points, distance and health; OnDestroy unsubscribes. GamePlayManager uses the static
 * instance to tint the score label.
 */
using UnityEngine;

public class GameScoresView : MonoBehaviour
{
	public static GameScoresView instance;
	public UILabel scoresLabel;
	public UILabel distanceLabel;
	public UISlider healthSlider;


	private void Start()
	{
		Race race = DataModel.RaceManager.CurrentRace;
		if (race == null)
		{
			return;
		}
		// Only set when a race exists, so outside a race the static instance stays as it was.
		instance=this;
		race.HealthChangedEvent += RaceOnHealthChangedEvent;
		race.DistanceChangedEvent += RaceOnDistanceChangedEvent;
		race.PointsChangedEvent += RaceOnPointsChangedEvent;
		race.TimeOnLaneChangedEvent += RaceOnTimeOnLaneChangedEvent;
		
		// The initial draw passes delta 0, which is also reported to analytics.
		RaceOnPointsChangedEvent(race,0);
		RaceOnDistanceChangedEvent(race);
		RaceOnHealthChangedEvent(race);
	}

	private void OnDestroy()
	{
		if (DataModel.RaceManager == null)
		{
			return;
		}
		Race race = DataModel.RaceManager.CurrentRace;
		if (race == null)
		{
			return;
		}
		race.HealthChangedEvent -= RaceOnHealthChangedEvent;
		race.DistanceChangedEvent -= RaceOnDistanceChangedEvent;
		race.PointsChangedEvent -= RaceOnPointsChangedEvent;
		race.TimeOnLaneChangedEvent -= RaceOnTimeOnLaneChangedEvent;
	}

	private void RaceOnTimeOnLaneChangedEvent(Race race, int delta){
		GameAnalyticsEvents.ReportOnComingLane(delta);
	}
	private void RaceOnPointsChangedEvent(Race race, int delta)
	{
		int points = (int)(float)race.Points;
		scoresLabel.text = points.ToString();
		
		GameAnalyticsEvents.ReportPoints(delta);
	}

	private void RaceOnDistanceChangedEvent(Race race)
	{
		// Spaces in the format group the digits. Empty leading groups leave spaces that Trim
		// removes, so 12345.67 shows as "12 345.7".
		distanceLabel.text = race.Distance.ToString("# ### ### ##0.0").Trim();
	}

	private void RaceOnHealthChangedEvent(Race race)
	{
		// Passes the ranges 0..StartingHealth and 0..1 to GameSystem.mapRange to get the slider
		// value.
		healthSlider.value = GameSystem.mapRange(0f, race.StartingHealth, 0f, 1f, race.Health);
	}


}
