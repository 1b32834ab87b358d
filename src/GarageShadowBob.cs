/*
 * Each frame, restores the stored local offset, pins world height to yCoord+offset and zeroes the
 * z rotation, so the shadow follows its parent on the ground plane without rolling.
 */
using UnityEngine;

public class GarageShadowBob : MonoBehaviourExt
{
	public float yCoord;
	Vector3 earth;
	Vector3 initialPos;
	public float offset=0.03f;
	
	void Start () {
		initialPos = transform.localPosition;
	}

	// Update is called once per frame
	void Update () {
		transform.localPosition = initialPos;
		earth = transform.position;
		earth.y=yCoord+offset;
		transform.position = earth;
		Vector3 euler = transform.rotation.eulerAngles;
		euler.z = 0;
		transform.rotation = Quaternion.Euler(euler);
	}


}
