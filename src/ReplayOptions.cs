/*
 * Replay-recording setting, hidden and forced off where recording is unsupported. Otherwise the
 * toggle shows the current flag, and changes are stored under RECORDREPLAY as 1 or 0.
 */
using UnityEngine;

public class ReplayOptions : MonoBehaviour
{
    public UIToggle toggle;
	public GameObject toHide;
	
    public void OnToggleReplay( bool val )
    {
        Constants.Default.RECORDREPLAY = val;

        int v = 1;
        if ( !val )
        {
            v = 0;
        }

        PlayerPrefs.SetInt("RECORDREPLAY", v);
	}
    // Use this for initialization
	void Start ()
	{
		if ( !Everyplay.IsRecordingSupported() )
		{
			Constants.Default.RECORDREPLAY = false;
			toHide.SetActive(false);
			return;
		}
		toHide.SetActive(true);

	    // Both startsActive and value are set so the toggle starts matching the current flag.
	    toggle.startsActive = Constants.Default.RECORDREPLAY;
	    toggle.value = Constants.Default.RECORDREPLAY;

	}
}
