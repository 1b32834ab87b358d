/*
 * Plays the last gameplay recording when clicked, if recording is supported and enabled in
 * settings; an active recording is stopped before playback.
 */
using UnityEngine;

public class PlayRecordOnClick : MonoBehaviour 
{
	private void OnClick()
	{
		if ( Everyplay.IsSupported() && Everyplay.IsRecordingSupported() && Constants.Default.RECORDREPLAY )
		{
			Debug.Log( "EVERYPLAY PLAY LAST" );
			if ( Everyplay.IsRecording() )
			{
				Everyplay.StopRecording();
			}
			Everyplay.PlayLastRecording();
		}
	}
}
