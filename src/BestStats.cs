/*
 * Keeps the best distance, points with bonus and near-miss coins reached on one map; RaceManager
 * keeps one of these per map. UpdateStats raises a field only when a race beats it, and clears
 * saved whenever anything rose, until the highscore push reports success.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System.Collections.Generic;

public class BestStats : ISerializable {

    public ObscuredFloat distance;
    public ObscuredFloat points;
    public ObscuredInt coins;
    public bool saved = false;

    public BestStats() {
    }

    public bool UpdateStats(Race race) {
        bool updated = CompareMax(ref distance, race.Distance);
        // |= rather than || keeps every field compared and raised, even after an earlier one
        // already changed.
        updated |= CompareMax(ref points, race.PointsWithBonus);
        updated |= CompareMax(ref coins, race.NearMissMoney);
        if (updated) {
            saved = false;
        }
        return updated;
    }

    public bool CompareMax(ref ObscuredFloat oldValue, ObscuredFloat newValue) {
        bool result = oldValue < newValue;
        if (result) {
            oldValue = newValue;
        }
        return result;
    }

    public bool CompareMax(ref ObscuredInt oldValue, ObscuredInt newValue) {
        bool result = oldValue < newValue;
        if (result) {
            oldValue = newValue;
        }
        return result;
    }

    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }
}
