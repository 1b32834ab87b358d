/*
 * Custom-race settings menu. When enabled, it reloads saved values into its number views and cops
 * toggle. When disabled, it builds a PickRaceMode from the controls, publishes it as
 * PickRaceMode.createdRandom and saves it to PlayerPrefs. Save's field order and Restore's parsing
 * order must stay the same.
 */
using UnityEngine;
using System.Text;

public class EldenexSettings : MonoBehaviour
{
	[SerializeField]
	private FloatView distance;
	
	[SerializeField]
	private FloatView time;
	
	[SerializeField]
	private FloatView trafficDensity;
	
	[SerializeField]
	private FloatView trafficSpeed;
	
	[SerializeField]
	private FloatView copsStars;

    public UIToggle cops;
    public UIToggle freeRide;
    public UIToggle timeTrial;
    public UIToggle distanceToggle;

    public UIToggle[] difficulties;

    private void OnEnable()
    {
        Restore();
    }

    void OnDisable()
    {
        // Settings are applied and saved when the menu is hidden or destroyed.
        Apply();
    }

    private void Apply()
    {
        PickRaceMode pickRaceMode = new PickRaceMode();

        // Distance wins over time trial, which wins over free ride; with none on, missionType
        // keeps its default value.
        if (distanceToggle.value)
            pickRaceMode.missionType = Constants.MissionType.Distance;
        else if (timeTrial.value)
            pickRaceMode.missionType = Constants.MissionType.TimeTrial;
        else if (freeRide.value)
            pickRaceMode.missionType = Constants.MissionType.FreeRide;

            pickRaceMode.copsEnabled = cops.value;
	    pickRaceMode.kilometers = distance.Value;
	    pickRaceMode.time = time.Value;
	    // The star view's float is truncated toward zero, e.g. 3.7 becomes 3.
	    pickRaceMode.pursuitLevel = (int)copsStars.Value;
	    pickRaceMode.trafficDensity = trafficDensity.Value;
	    pickRaceMode.trafficSpeed = trafficSpeed.Value;
        // The track is drawn uniformly from every RaceMap value, since Range's int upper bound is
        // exclusive.
        pickRaceMode.track = (RaceMap)UnityEngine.Random.Range(0, System.Enum.GetValues(typeof(RaceMap)).Length);

	    PickRaceMode.createdRandom = pickRaceMode;

	    Save(pickRaceMode);
    }

    private void Save(PickRaceMode race)
    {
        //{0}km;{1}time;{2}cops;{3}density;{4}speed;{5}copsEnabled

	    StringBuilder builder = new StringBuilder();
        // Each value is followed by ';', e.g. "20;300;3;80;45;True;", so Split later yields seven
        // parts with an empty last one.
        builder.Append( race.kilometers );
        builder.Append(";");
		builder.Append(race.time);
		builder.Append(";");
		builder.Append(race.pursuitLevel);
		builder.Append(";");
		builder.Append(race.trafficDensity);
		builder.Append(";");
		builder.Append(race.trafficSpeed);
		builder.Append(";");
		builder.Append(cops.value);
		builder.Append(";");
	    
        PlayerPrefs.SetString( "EldenexSettings", builder.ToString());
    }

    private void Restore()
    {
        string settings = PlayerPrefs.GetString("EldenexSettings");
        // With nothing saved, the views keep their inspector values.
        if (string.IsNullOrEmpty(settings))
            return;

	    string[] props = settings.Split( ';' );

        distance.Value = float.Parse(props[0]);
        time.Value = float.Parse(props[1]);
	    // The star count is saved whole; traffic density and speed may be fractional, e.g. "12.5".
	    copsStars.Value = int.Parse( props[2] );
	    trafficDensity.Value = float.Parse( props[3] );
	    trafficSpeed.Value = float.Parse( props[4] );
	    cops.value = bool.Parse( props[5] );
    }
}
