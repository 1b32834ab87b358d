/*
 * Shows the picture and sets the scene for the track in Race.pickRaceMode; mapTextures is indexed
 * by the track's integer.
 */
using UnityEngine;
[RequireComponent(typeof(StartRaceButton))]
public class StartMissionRaceButton: MonoBehaviour {
    public UITexture texture;
    public Texture[] mapTextures;
    void Start() {
        var mode = Race.pickRaceMode;
        texture.mainTexture = mapTextures[(int)mode.track];
        GetComponent<StartRaceButton>().scene = RaceManager.MapForResult(mode.track);
    }
}
