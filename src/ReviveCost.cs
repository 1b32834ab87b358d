/*
 * Each time it is enabled, shows the current race's revive cost.
 */
using UnityEngine;

public class ReviveCost : MonoBehaviour {

    public UILabel costLabel;

    void OnEnable () {
        Race race = DataModel.RaceManager.CurrentRace;
        costLabel.text =  race.ReviveCost.ToString();
	}

}
