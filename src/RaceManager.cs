/*
 * Owns the current race and the best stats per map. StartRace builds a Race for the current car,
 * finishing any unfinished one first. FinishRace pays out and compares the race against the map's
 * record, pushing the points to the game server when the record improves. RaceChanged fires
 * whenever the current race is replaced, and the records are saved under "raceManager".
 */
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

public class RaceManager : SaveableClass {
    public List<BestStats> bestStats;

    private Race current;
    public event Action<RaceManager, Race> RaceChanged;

    public RaceManager() {
        // One record per RaceMap name, so BestResultForMap can index the list by the enum's
        // integer value; the enum values must run from 0 upward without gaps.
        var length = Enum.GetNames(typeof(RaceMap)).Length;
        bestStats = new List<BestStats>();
        for (int i = 0; i < length; i++) {
            bestStats.Add(new BestStats());
        }
    }

    public Race CurrentRace {
        get { return current; }
        private set {
            current = value;
            if (RaceChanged != null)
                RaceChanged(this, current);
        }
    }

    /// <summary>
    /// Any race still unfinished is finished first, so its gold and records are banked before it is
    /// replaced; an aborted race stays unpaid.
    /// </summary>
    public Race StartRace() {
        if (CurrentRace != null && !CurrentRace.IsFinished) {
            FinishRace();
        }
        // The Race constructor reads Race.raceCombos, so the combos must be set before this call.
        CurrentRace = new Race(DataModel.Inventory.CurrentCar);
        return CurrentRace;
    }

    public void ExitRace() {
        // Throws when no race was ever started; aborting pays nothing and leaves the records
        // untouched.
        if (CurrentRace == null) {
            throw new Exception("Race is not created");
        }
        CurrentRace.Abort();
    }

    public Race FinishRace() {
        if (CurrentRace == null) {
            throw new Exception("Race is not created");
        }
        // A race already Finished is returned as is, so its gold and record are not counted twice.
        if (CurrentRace.Status == RaceState.Finished) {
            return CurrentRace;
        }
        CurrentRace.Finish();
        UpdateRaceValues();
        return CurrentRace;
    }

    public void UpdateRaceValues() {
        var best = DataModel.RaceManager.BestResultForMap(CurrentRace.Id);
        var updated = best.UpdateStats(CurrentRace);
        if (updated) {
            // The raw points are pushed, while the record compares points with bonus. saved goes
            // true only when the server call reports success, and is saved then.
            GameServerClient.PushHighscore(CurrentRace.Id, (int)(float)CurrentRace.Points, DataModel.PersonalizationManager.UserInformation, result => {
                best.saved = result;
                SaveLocal();
            });
            // Marks the new record for saving right away; the callback saves again once the push
            // result is known.
            MarkAsChanged();
        }
    }

    public void PauseRace(bool pause) {
        CurrentRace.Pause(pause);
    }

    public override string keyToSave {
        get {
            return "raceManager";
        }
    }

    /// <summary>
    /// Each scene name that MapForResult gives has its own slot; any other name falls back to the
    /// WinterDay slot.
    /// </summary>
    public BestStats BestResultForMap(string sceneName) {
        var map = RaceMap.WinterDay;
        switch (sceneName) {
            case "prototype_3_winter":
                map = RaceMap.WinterDay;
                break;
            case "prototype_3_winter_night":
                map = RaceMap.WinterNight;
                break;
            case "Desert_DAY":
                map = RaceMap.DesertDay;
                break;
            case "Desert_NIGHT":
                map = RaceMap.DesertNight;
                break;
            case "City_DAY":
                map = RaceMap.CityDay;
                break;
            case "City_NIGHT":
                map = RaceMap.CityNight;
                break;
        }
        return bestStats[(int)map];
    }
    /// <summary>
    /// Converts a stored integer to RaceMap; values outside the named ones return "UnknownMap".
    /// </summary>
    public static string MapForResult(int map) {
        return MapForResult((RaceMap)map);
    }
    public static string MapForResult(RaceMap map) {
        switch (map) {
            case RaceMap.WinterDay:
                return "prototype_3_winter";
            case RaceMap.WinterNight:
                return "prototype_3_winter_night";
            case RaceMap.DesertDay:
                return "Desert_DAY";
            case RaceMap.DesertNight:
                return "Desert_NIGHT";
            case RaceMap.CityDay:
                return "City_DAY";
            case RaceMap.CityNight:
                return "City_NIGHT";
        }
        return "UnknownMap";
    }
}
