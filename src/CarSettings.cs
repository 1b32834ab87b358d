/*
 * A car's settings flag telling whether the car has nitro.
 */
using UnityEngine;

public class CarSettings : MonoBehaviour
{
	public bool hasNitro;
}
