/*
 * Starts and stops a car's nitro sound, doing nothing when none is assigned.
 */
using UnityEngine;

public class CarSound : MonoBehaviour
{
	public AudioSource nitroSound;

	public void StartNitro()
	{
		if (nitroSound != null)
			nitroSound.Play();
	}

	public void EndNitro()
	{
		if (nitroSound != null)
			nitroSound.Stop();
	}
}
