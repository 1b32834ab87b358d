/*
 * Forwards left and right touch buttons to the key steering controller: pressing starts the turn
 * tween for that side, and lifting recentres it.
 */
using UnityEngine;

public class pedalTouch : MonoBehaviour {

	public pedalPress.PedalType pedalType;
	public TBFingerDown tb_down;
	public TBFingerUp tb_up;
	
	public void OnEnable() {
		if (tb_down != null) {
			tb_down.OnFingerDown += OnFingerDown;
		}
		
		if (tb_up != null) {
			tb_up.OnFingerUp += OnFingerUp;
		}
	}
	
	public void OnDisable() {
		if (tb_down != null) {
			tb_down.OnFingerDown -= OnFingerDown;
		}
		
		if (tb_up != null) {
			tb_up.OnFingerUp -= OnFingerUp;
		}
	}
	
	private void OnFingerDown (TBFingerDown down) {
		// Does nothing until KeysControll has run Start, which sets the static instance.
		if (KeysControll.instance == null)
            return;
		if (pedalType == pedalPress.PedalType.LEFT)
			KeysControll.instance.TurnLeft();
		if (pedalType == pedalPress.PedalType.RIGHT)
			KeysControll.instance.TurnRight();
	}
	
	private void OnFingerUp (TBFingerUp up) {
		if (KeysControll.instance == null)
            return;
			// Release runs on any lift, whatever the pedalType.
			KeysControll.instance.Release();
	}
}
