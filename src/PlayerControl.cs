using UnityEngine;

/// <summary>
/// Hands the local player's input to the car's CarControl each frame.
/// </summary>
public class PlayerControl : MonoBehaviour
{
	CarControl control;

	void Awake()
	{
		control = GetComponent<CarControl>();
	}

	void Update()
	{
		// Only the car the local player drives takes the input, so a garage model stays still.
		if (LocalPlayer.instance.playerControl != this)
			return;
		LocalPlayerUserInput input = LocalPlayer.instance.userInput;
		// A crashed or finished car gets no gas and brakes to a stop.
		if (GamePlayManager.instance != null && GamePlayManager.instance.IsGameOver())
		{
			control.steerInput = 0f;
			control.gasInput = 0f;
			control.brakeInput = 1f;
			control.nitroInput = false;
			return;
		}
		control.steerInput = input.SteerInput;
		control.gasInput = input.GasInput;
		// The drift brake (Space) brakes like the pedal.
		control.brakeInput = Mathf.Max(input.BrakesInput, input.DriftBrakesInput);
		control.nitroInput = input.NitroInput;
	}
}
