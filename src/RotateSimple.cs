/*
 * Rotates by axis degrees per second using unscaled time, so it keeps turning when timeScale is 0.
 */
using UnityEngine;

public class RotateSimple : MonoBehaviour
{
    public Vector3 axis;

	void Start () 
    {
	
	}
	
	void Update () 
    {   
		transform.Rotate( axis * Time.unscaledDeltaTime );
	}
}
