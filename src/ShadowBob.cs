/*
 * Each frame, restores the stored local offset and pins world height to yCoord+offset. It then
 * turns the shadow so its forward points straight down with up along the parent's forward, or its
 * backward when forward is false.
 */
using UnityEngine;

public class ShadowBob : MonoBehaviourExt
{
	public float yCoord;
	Vector3 earth;
	Vector3 initialPos;

	public float offset=0.1f;

	public bool forward = true;
	

	void Start () {
		initialPos = transform.localPosition;
	}

	// Update is called once per frame
	void Update () {
		transform.localPosition = initialPos;
		earth = transform.position;
		earth.y=yCoord+offset;
		transform.position = earth;
		
		if (forward) {
			transform.rotation = Quaternion.LookRotation (-Vector3.up,transform.parent.forward);
		} else {
			transform.rotation = Quaternion.LookRotation (-Vector3.up,-transform.parent.forward);
		}

	}


}
