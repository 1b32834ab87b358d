/*
 * At Start only, gives the local player's motor this object's UILabel as opposingLaneTime, if the
 * motor exists.
 */
using UnityEngine;

public class RegisterOL_timeGui : MonoBehaviour 
{

	void Start () 
	{
		if (LocalPlayer.instance.motor!=null)
		{
			LocalPlayer.instance.motor.opposingLaneTime=GetComponent<UILabel>();
			enabled=false;
		}

	}

}
