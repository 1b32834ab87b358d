/*
 * Applies the selected boosters, if a combo manager is linked, then starts the race.
 */
using UnityEngine;

public class SimpleStartRaceButton: MonoBehaviour {

    public RaceComboManager raceComboManager;

    void OnClick() {
        if(raceComboManager!=null)
            raceComboManager.InitBoughtCombos();
        StartRaceButton.StartRace();
        
    }
}
