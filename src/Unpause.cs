/*
 * Pausing sets the pause manager unless updateValue is false, pauses the race and opens the pause
 * window; unpausing closes the top window. A click also resumes a paused recording before
 * unpausing.
 */
using UnityEngine;

public class Unpause : MonoBehaviour
{
    public static void PauseGame(bool pause, bool updateValue = true)
	{
		if ( updateValue )
		{
			PauseManager.setPause(pause, false);
		}
		DataModel.RaceManager.PauseRace(pause);

		if ( pause )
		{
			ME.Windows.Show(ME.Windows.WindowType.GamePause);
		}
		else
		{
			var window = ME.Windows.GetLastWindow();
			if ( window != null )
			{
				window.Hide();
			}
		}
	}

	public void OnClick()
	{
		if(Everyplay.IsSupported()&&Everyplay.IsRecordingSupported()&&Everyplay.IsPaused())Everyplay.ResumeRecording();
		PauseGame(false);
	}
}
