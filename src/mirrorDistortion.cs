/*
 * Plays an animation curve in a loop into the material's _NomralMix float; each cycle runs to the
 * curve's last key time plus delay and then restarts at 0, so the curve needs at least one key.
 */
using UnityEngine;
using Holoville.HOTween;

public class mirrorDistortion : MonoBehaviour {
	public AnimationCurve curve;
	public float delay = 0f;

	private float timer = 0f;
	private float time = 0f;

	void Start () {
		time = curve.keys[curve.length-1].time;
	}
	void Update () {
		timer += Time.deltaTime;
		if (timer > time+delay) {
			timer = 0;
		}
		var timeline = curve.Evaluate(timer);
		this.renderer.material.SetFloat("_NomralMix", timeline);
	}
}
