using UnityEngine;

public class LocalPositionSet : MonoBehaviour {
	public Vector3 LocalPosition;
	public bool onUpdate;
	// Use this for initialization
	void Start () {
		transform.localPosition = LocalPosition;
	}
	
	// Update is called once per frame
	void Update () {
		// With onUpdate set, this overrides any other movement every frame.
		if(onUpdate)
			transform.localPosition = LocalPosition;
	}
}
