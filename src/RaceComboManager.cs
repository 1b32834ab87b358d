/*
 * Links the on-screen booster toggles to race bonuses. A click on an unselected booster plays a
 * video and selects the booster in the video's callback. InitBoughtCombos then doubles the
 * matching bonus for each selected booster.
 */
using UnityEngine;

public class RaceComboManager : MonoBehaviour {
    public SelectBooster[] boosters;

	public void Start () {
        foreach (var booster in boosters) {
            booster.OnClicked += this.BoosterClicked;
        }
	}

    void OnDestroy() {
        foreach (var booster in boosters) {
            booster.OnClicked -= this.BoosterClicked;
        }
    }

    public void InitBoughtCombos() {
        foreach (var booster in boosters) {
            if (booster.State) {
                GameAnalyticsEvents.BoughtBooster(booster.type);
                Race.raceCombos.Multiply(booster.type);
            }
        }
    }

    void BoosterClicked(SelectBooster booster) {
        if (booster.State) {
            return;
        }
        VideoManager.ShowVideo(() => {
            booster.State = true;
        });
    }

}
