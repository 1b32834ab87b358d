/*
 * A click aborts the current race, which then pays no gold.
 */
using UnityEngine;

public class ExitRaceButton : MonoBehaviour {

    void OnClick() {
        DataModel.RaceManager.ExitRace();
    }
}
