/*
 * A click picks the scene and copies the player's combos into the race. Where a video can be
 * shown, it opens a booster window instead of starting. StartRace creates the race, may start
 * recording and loads the chosen scene.
 */
using UnityEngine;
using ME;

public class StartRaceButton: MonoBehaviour {
    public string scene;
    public bool reload;
	void OnClick () {
        if (reload) {
            scene = Application.loadedLevelName;
        }
        Loading.sceneName = scene;
        // Cloned so the boosters picked for this race don't change the player's saved combos.
        Race.raceCombos = DataModel.PlayerInfo.raceCombos.Clone();
        if (!VideoManager.CanShowVideo()) {
            StartRace();
            return;
        }
        var windowType = Windows.WindowType.BoosterWindows;                   
        if (Constants.Scenes.IsInGame()){
            windowType = Windows.WindowType.BoosterIngameWindow;
        }
        Windows.Show(windowType);
	}

    public static void StartRace() {
        DataModel.RaceManager.StartRace();
        if (Constants.Default.RECORDREPLAY && Everyplay.IsSupported() && Everyplay.IsRecordingSupported())
            Everyplay.StartRecording();
        Loading.LoadLast();
    }
}
