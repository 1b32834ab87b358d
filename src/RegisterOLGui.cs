/*
 * Polls until the local player's motor exists, registers this object as its opposingLaneGui, then
 * disables itself.
 */
using UnityEngine;

public class RegisterOLGui : MonoBehaviour
{
	void Update ()
	{
		if ((LocalPlayer.instance.motor!= null))
		{
			LocalPlayer.instance.motor.opposingLaneGui = this.gameObject;
			enabled = false;
		}
	}
}
