/*
 * Holds the point, gold and health multipliers a race applies, each starting at 1. Multiply scales
 * one of them, doubling by default, so two boosters of one type give 4; types without a case are
 * ignored. Clone lets a race change its own copy without touching the player's.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections.Generic;

[Serializable]
public class RaceCombos: ISerializable {
    public float pointsBonus = 1; 
    public float goldBonus = 1;
    public float healthBonus = 1;

    public void Multiply(BoosterType type, float bonus=2) {
        switch (type) {
            case BoosterType.Health:
                healthBonus *= bonus;
                break;
            case BoosterType.Money:
                goldBonus *= bonus;
                break;
            case BoosterType.Scores:
                pointsBonus *= bonus;
                break;
        }
    }

    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }

    public RaceCombos Clone() {
        return new RaceCombos() {
            goldBonus = goldBonus,
            healthBonus = healthBonus,
            pointsBonus = pointsBonus
        };
    }
}
