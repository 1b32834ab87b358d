/*
 * Loops time over wetCurve's length, the time of its last key, and evaluates wetness each frame.
 * The reflection camera is turned off above 0.9, and each material gets three shader values:
 * wetPower 0.4 gives _WetPower 0.6 and 0.3 for both _Sky_power and _ReflAmount.
 */
using UnityEngine;

public class WetRoadManaget : MonoBehaviour {

    public ReflectionFx fxCamera;

    public AnimationCurve wetCurve;
    public Material[] mats;

    private float time = 0;

	void Start () {
	
	}

	void Update () {

        time += Time.deltaTime;
        if (time >= wetCurve.keys[wetCurve.keys.Length - 1].time)
        {
            time = 0;
        }
        var wetPower = wetCurve.Evaluate(time);
        if (wetPower > 0.9f)
        {
            fxCamera.isActive = false;
        }
        else {
            fxCamera.isActive = true;
        }
		foreach (var mat in mats) {
			mat.SetFloat ("_WetPower", Mathf.Clamp01 (0.2f + wetPower));
			mat.SetFloat ("_Sky_power", (1 - wetPower) / 2);
            mat.SetFloat("_ReflAmount", (1 - wetPower)/2);
		}
	}
}
