/*
 * Holds the brake while its touch area is pressed and releases it when lifted. When
 * useOnOffGraphics is set, it swaps the sprite between the "_on" and "_off" variants of
 * spriteName.
 */
using UnityEngine;

public class pedalPress : MonoBehaviour {

	public enum PedalType { THROTTLE, BRAKE, LEFT, RIGHT }
	public PedalType pedalType;
	public TBFingerDown tb_down;
	public TBFingerUp tb_up;
	public bool useOnOffGraphics;
	public string spriteName;
	public UISprite sprite;

	private bool isPressed;

	/// <summary>
	/// Handlers attach on enable and detach on disable, and a null trigger is skipped.
	/// </summary>
	public void OnEnable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown += OnFingerDown;
		}
		
		if (tb_up != null)
		{
			tb_up.OnFingerUp += OnFingerUp;
		}
	}
	
	public void OnDisable()
	{
		if (tb_down != null)
		{
			tb_down.OnFingerDown -= OnFingerDown;
		}
		
		if (tb_up != null)
		{
			tb_up.OnFingerUp -= OnFingerUp;
		}
	}

	private void OnFingerDown (TBFingerDown down)
	{
		isPressed = true;
		// Braking is all or nothing: 1 on touch and 0 on release.
		LocalPlayer.instance.userInput.BrakesInput = 1.0f;
		if (useOnOffGraphics)
			sprite.spriteName = spriteName + "_on";
	}

	private void OnFingerUp (TBFingerUp up)
	{
		isPressed = false;
		LocalPlayer.instance.userInput.BrakesInput = 0.0f;
		if (useOnOffGraphics)
			sprite.spriteName = spriteName + "_off";
	}
}
