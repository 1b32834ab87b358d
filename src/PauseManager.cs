/*
 * Static pause: pausing stores the current time scale and sets it to 0, and unpausing restores it,
 * or 1 with forceOne.
 */
using UnityEngine;

public class PauseManager
{
	static bool paused;
	static float prevTimeScaleValue=1;
	
	public static void setPause (bool val, bool forceOne = false)
	{
		paused = val;
		if (val) {
			prevTimeScaleValue = Time.timeScale;
			Time.timeScale = 0;
		} else {
			// forceOne discards a stored slow-motion value so play resumes at normal speed.
			if(forceOne)
			{
				prevTimeScaleValue=1;
			}
			Time.timeScale = prevTimeScaleValue;


		}

	}

	public static bool isPaused ()
	{
		return paused;
	}

	public static bool togglePause ()
	{
		setPause (!paused);
		return paused;
	}
}
