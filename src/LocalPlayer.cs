/// <summary>
/// The player on this device: the input the controls write and the car that takes it. It exists
/// before any scene object, so controls and the race can reach it at once.
/// </summary>
public class LocalPlayer
{
	public static LocalPlayer instance = new LocalPlayer();

	public LocalPlayerUserInput userInput = new LocalPlayerUserInput();
	public PlayerControl playerControl;
	public PlayerCarMotor motor;
}
