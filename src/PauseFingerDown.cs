/*
 * Toggles pause when its finger-down trigger fires during a playing or paused race. It pauses or
 * resumes an Everyplay recording to match, then applies the pause state and plays an optional
 * effect.
 */
using UnityEngine;

public class PauseFingerDown : MonoBehaviour {


	public TBFingerDown tb_down;
	public ParticleSystem Vfx;
	
	/// <summary>
	/// The subscription here is paired with the one removed in OnDisable, so a disabled object gets
	/// no touches.
	/// </summary>
	public void OnEnable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown += OnFingerDown;
		}
		
	}
	
	public void OnDisable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown -= OnFingerDown;
		}
	}
	
	public void OnFingerDown(TBFingerDown down)
	{
		
		
		Race curRace = DataModel.RaceManager.CurrentRace;
		// Touches outside the Playing and Paused states are ignored.
		if(curRace.Status!=RaceState.Playing && curRace.Status!=RaceState.Paused)return;
		
		bool paused = PauseManager.togglePause();
		if(paused){
						if(Everyplay.IsSupported()&&Everyplay.IsRecordingSupported()&&Everyplay.IsRecording())Everyplay.PauseRecording();
						
						
						
				}
				else{
						if(Everyplay.IsSupported()&&Everyplay.IsRecordingSupported()&&Everyplay.IsPaused())Everyplay.ResumeRecording();
					
		}
		        Unpause.PauseGame(paused, false);
				if(Vfx!=null){
					Vfx.Play();
				}

	}
}
