/*
 * Holds the settings of one race and builds random ones. CreateRandom picks mission type,
 * distance, track, traffic speed, cops and star difficulty, then hands the race to
 * CreateRandomTimeTrial or CreateRandomDistance. Those set traffic density and time, and add extra
 * user actions via MissionAdditional.Instance, which must exist first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
//Info for race. track, difficulty, time of race, mission type, distance of race
[System.Serializable]
public class PickRaceMode
{
    /// <summary>
    /// One row per car rank, read by CreateRandom.
    /// </summary>
    public static int[][] CarsChereps = new int[][]
    {
        new int[] {20,30,      25,    25,  0,   0},
        new int[] {30,30,      30,    10,  0,   0},
        new int[] {20,30,      25,    25,  0,   0},
        new int[] {10,25,      30,    30,  5,   0},
        new int[] {5 ,10,      15,    30,  30,  10},
        new int[] {5, 10,      15,    20,  30,  20},
        new int[] {5, 10,      10,    15,  30,  30},
        new int[] {5, 5,       5,     15,  30,  40},
    };

    public Constants.MissionType missionType;
    //actions;
	public System.Collections.Generic.List<UserAction> userAction = new System.Collections.Generic.List<UserAction>();
    //time
    public float time;
    //distance
    public float kilometers;
    public int pursuitLevel;
    public int difficultyStars;

    public RaceMap track;
    public float trafficDensity;
    public float trafficSpeed;
    public bool copsEnabled;
    public bool starMission;

    public static PickRaceMode createdRandom;

    private static void CreateRandomDistance(PickRaceMode race)
    {
        //Difficulty generation
        race.difficultyStars = UnityEngine.Random.Range(2,7);
        // Range(2,7) above yields 2 to 6 and replaces the stars set in CreateRandom.
        race.trafficDensity = race.difficultyStars == 1 ? 80 : 99;

        MissionAdditional.Instance.GenerateMissionDistance(race);
    }

    private static float TimeForDistance(int difficulty, float distance)
    {
        float[] multipliers = new float[] { 16, 11, 9, 7, 6, 4, 3 };

        // difficulty indexes the 7 multipliers, so it must be 0 to 6; e.g. 3 stars over 20 km
        // gives 7 * 20 = 140.
        return multipliers[difficulty]*distance;
    }

    private static void CreateRandomTimeTrial(PickRaceMode race)
    {
        race.trafficDensity = 80;
        // Uses the stars and kilometers already set by CreateRandom.
        race.time = TimeForDistance(race.difficultyStars, race.kilometers);
        MissionAdditional.Instance.GenerateMissionTimeTrial(race);
    }

    public static PickRaceMode CreateRandom()
    {
        PickRaceMode race = new PickRaceMode();
        var values = Enum.GetValues(typeof (Constants.MissionType))
            .Cast<Constants.MissionType>().ToList();
        // Each enum value is equally likely, as Range's int upper bound is exclusive.
        race.missionType = values[UnityEngine.Random.Range( 0, values.Count )];
        if ( race.missionType == Constants.MissionType.Time )
        {
            race.missionType = Constants.MissionType.TimeTrial;
        }
        // A weighted index 0 to 12, times 3 plus 5, gives 5 to 41 km; 20 and 23 km weigh most.
        race.kilometers = new[] {6, 6, 6, 8, 10, 12, 12, 8, 8, 6, 6, 6, 6}.GetRandom()*3 + 5;
        // Adds a random fraction of up to 1 km, e.g. 20 becomes a value from 20 to 21.
        race.kilometers = UnityEngine.Random.Range(race.kilometers, race.kilometers + 1);
        if ( race.missionType == Constants.MissionType.FreeRide )
        {
            race.kilometers = 15;
        }
        race.track = (RaceMap)UnityEngine.Random.Range( 0, Enum.GetValues( typeof( RaceMap ) ).Length );
        race.trafficSpeed = 45;
            //traffic density is generated in mission creation methods

        //cops_experiment {No, Yes}      {25, 25, 25, 25}
        race.copsEnabled = new[] { 25, 25, 25, 25 }.GetRandom() == 0;
        //cops_experiment_Bonus value {1, 2, 3, 4, 5}  {15, 25, 25, 20, 15}.
        race.pursuitLevel = new[] { 15, 25, 25, 20, 15 }.GetRandom() + 1;
        int currentCarRank = DataModel.Inventory.CurrentCar.rank;

        // Indexes CarsChereps by rank, so a rank of 8 or more throws; GetRandom's result plus one
        // gives the stars.
        race.difficultyStars = CarsChereps[currentCarRank].GetRandom() + 1;

        // A flag test, so any type with the Time bit takes this branch.
        if ((race.missionType & Constants.MissionType.Time) > 0)
        {
            CreateRandomTimeTrial(race);
        }
        else
        {
            CreateRandomDistance(race);
        }

        return race;
    }
}
