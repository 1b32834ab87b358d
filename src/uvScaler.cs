/*
 * Loops an animation curve over its last key time and uses the value to zoom the main texture
 * about its center.
 */
using UnityEngine;
using Holoville.HOTween;

public class uvScaler : MonoBehaviour {
	public AnimationCurve curve;

	private float timer = 0f;
	private float time = 0f;

	void Start () {
		time = curve.keys[curve.length-1].time;
	}
	void Update () {
		timer += Time.deltaTime;
		if (timer > time) {
			timer = 0;
		}
		var timeline = curve.Evaluate(timer);
		// The offset (1 - t) / 2 keeps the center fixed: t = 0.5 gives offset 0.25 and scale 0.5,
		// which shows the middle half of the texture.
		this.renderer.material.mainTextureOffset = new Vector2((1f-timeline)/2f, (1f-timeline)/2f);
		this.renderer.material.mainTextureScale = new Vector2(timeline, timeline);
	}
}
