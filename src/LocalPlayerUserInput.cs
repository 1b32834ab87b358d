/// <summary>
/// What the controls ask of the car; PlayerControl hands it to the car each frame.
/// </summary>
public class LocalPlayerUserInput
{
	public float SteerInput;
	public float GasInput;
	public float BrakesInput;
	public float DriftBrakesInput;
	public bool NitroInput;

	public void Clear()
	{
		SteerInput = 0f;
		GasInput = 0f;
		BrakesInput = 0f;
		DriftBrakesInput = 0f;
		NitroInput = false;
	}
}
