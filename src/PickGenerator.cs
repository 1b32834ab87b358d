/*
 * Spawns map picks from the "PicksPool" pool at points in pointsCloud, avoiding points near ones
 * already taken. Start places the current mission's pick and two random picks. Update then adds a
 * random pick every generateTime seconds while the used list holds fewer than maxPicks points.
 * Each pick gets a point from getPoint and takes its labels and icon from the matching
 * MissionDescription. The used list is static and shared by every instance: OnDestroy nulls it and
 * Start recreates it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PickGenerator : MonoBehaviour
{
    public MissionDescription[] missions;

    public float generateTime = 2;
    public float width = .8f;
    public float height = .4f;
    public int maxPicks = 5;

    public float timeMin = 18;
    public float timeMax = 25;
    public float difficultyMin = 1;
    public float difficultyMax = 5;

    public GameObject randomPickPrefab;
    public GameObject missionPickPrefab;

    public Transform[] pointsCloud;

    private float timer = 0;
    /// <summary>
    /// Occupied points; its count, not the number of live picks, is what caps spawning.
    /// </summary>
    public static List<Transform> used;

    private SpawnPool pool;
    private int tries = 0;

    private void Start()
    {
        if (used == null)
        {
            used = new List<Transform>();
        }

        pool = PoolManager.Pools["PicksPool"];
        GenerateMissionPick().Appear(false, 1);

        GenerateRandomPick().Appear(true, .7f);
        GenerateRandomPick().Appear(false, .5f);
        // Sets the first Update spawn about 2 seconds after Start; with generateTime 5 the timer
        // starts at 3.
        timer = generateTime - 2;
    }

    private void Update()
    {
        timer += Time.deltaTime;

        if (timer > generateTime && used.Count < maxPicks)
        {
            timer = 0;
            SpawnRandomMission();
        }
    }

    private void SpawnRandomMission()
    {
        MapPickElement element = GenerateRandomPick();
        element.Appear(true, 1);
    }

    private MapPickElement GenerateMissionPick()
    {
        var mission = MissionManager.CurrentMission;
        var element = GeneratePick(missionPickPrefab.transform , mission.pickRace);
        (element as MapPickElementMission).minLevel = mission.minLevel;
        return element;
    }

    private MapPickElement GenerateRandomPick()
    {
        var element = GeneratePick(randomPickPrefab.transform, RandomPick());
        var mission = GetMissionDescription(element.pickRaceMode);
        element.IconTexture.mainTexture = mission.IconTexture;

        // Random lifetime in seconds between timeMin and timeMax.
        element.timeToDisappear = UnityEngine.Random.Range(timeMin, timeMax);
        return element;
    }

    private MapPickElement GeneratePick(Transform prefab, PickRaceMode pickRaceMode)
    {
        // Integer Range excludes the max, so start is a valid index from 0 to Length-1.
        int start = UnityEngine.Random.Range(0, pointsCloud.Length);
        tries = 0;
        Transform point = getPoint(start);
        var pos = point.position;

        var pickGo = pool.Spawn(prefab).gameObject;
        pickGo.transform.localScale = Vector3.one;
        var element = pickGo.GetComponent<MapPickElement>();

        element.pickRaceMode = pickRaceMode;

        var missionDescription = GetMissionDescription(element.pickRaceMode);
        element.TitleLabel.text = Localization.Get(missionDescription.TitleKey);
        element.DescriptionLabel.text = Localization.Get(missionDescription.DescriptionKey);
        
        element.DifficultyLine.SetDifficulty(element.pickRaceMode.difficultyStars);

        // Recorded even when getPoint fell back to a busy point, so the same point can be listed
        // twice.
        used.Add(point);
        element.point = point;
        // Only the sprite is moved to the point, not the pooled root object.
        element.meSprite.transform.position = pos;

        return element;
    }

    /// <summary>
    /// Returns the first entry matching both type and cops flag, so array order decides between
    /// duplicates; throws ArgumentException if none match.
    /// </summary>
    private MissionDescription GetMissionDescription(PickRaceMode pick)
    {
        foreach (MissionDescription missionDescription in missions)
        {
            if (missionDescription.type == pick.missionType && missionDescription.copsEnabled == pick.copsEnabled)
            {
                return missionDescription;
            }
        }
        throw new ArgumentException("Pick: " + pick.missionType + ", cops enabled: " + pick.copsEnabled);
    }

    private PickRaceMode RandomPick()
    {
        return PickRaceMode.createdRandom ?? PickRaceMode.CreateRandom();
    }

    /// <summary>
    /// Walks forward from index with wrap-around until a free point is found; tries counts misses.
    /// With 4 points all busy and start 2, it checks 2, 3, 0, 1, 2, and on the fifth miss returns a
    /// random point whether or not it is free.
    /// </summary>
    private Transform getPoint(int index)
    {
        if (!isFree(index))
        {
            tries++;
            if (tries > pointsCloud.Length)
            {
                tries = 0;
                return pointsCloud[UnityEngine.Random.Range(0, pointsCloud.Length)];
            }
            return getPoint((index + 1) % pointsCloud.Length);
        }
        tries = 0;
        return pointsCloud[index];
    }

    /// <summary>
    /// A point is busy if it is in used or lies strictly within width by height of any used point.
    /// With width .8 and a used point at (1,0), a point at (1.7,0.3) is busy, but (1.8,0) is free.
    /// </summary>
    private bool isFree(int index)
    {
        bool otherIn = false;
        if (index > pointsCloud.Length - 1)
        {
            return false;
        }

        Transform myPoint = pointsCloud[index];

        foreach (Transform point in used)
        {
            if (myPoint.position.x < point.position.x + width)
            {
                if (myPoint.position.x > point.position.x - width)
                {
                    if (myPoint.position.y < point.position.y + height)
                    {
                        if (myPoint.position.y > point.position.y - height)
                        {
                            otherIn = true;
                        }
                    }
                }
            }
        }

        // Contains still catches the same Transform when width or height is zero and the strict
        // bounds test cannot match.
        return !used.Contains(myPoint) && !otherIn;
    }

    private void OnDestroy()
    {
        used.Clear();
        used = null;
    }

}
