/*
 * Steers the local player with the arrow keys or on-screen buttons when the keys control type is
 * selected. It tweens newTranslation toward plus or minus strength and back to zero, and copies it
 * to SteerInput every frame. Start publishes the static instance used by the touch buttons and the
 * collision handler. Space sets drift brakes, and in the macOS editor the up and down arrows drive
 * gas and brakes.
 */
using UnityEngine;
using Holoville.HOTween;

public class KeysControll : MonoBehaviour
{
    public static KeysControll instance;
    public float timeToTween = 5f;
    public bool autoGas = true;
    public float strength = 1.0f;
    public float newTranslation;
    Tweener tweener;
    void Start()
    {
        if (Constants.Default.controllType != Constants.ControllType.KEYS)
        {
            enabled = false;
        }
        float sensitivity = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
        // The preference passed through mapRange with the target range 0.2..3.8 becomes the full
        // steering value.
        sensitivity = GameSystem.mapRange(0.0f, 1.0f, 0.2f, 3.8f, sensitivity);
        strength = sensitivity;
        instance = this;
    }

    

    public void TurnRight()
    {

        // Killing the running tween first stops two tweens from writing newTranslation at once.
        // The new one moves from the current value to the target over timeToTween seconds.
        if (tweener != null)
        {
            tweener.Kill();
        }

        tweener = HOTween.To(this, timeToTween, new TweenParms()
            .Prop("newTranslation", strength));
    }

    public void TurnLeft()
    {
        if (tweener != null)
        {
            tweener.Kill();
        }

        tweener = HOTween.To(this, timeToTween, new TweenParms()
            .Prop("newTranslation", -strength));
    }

    public void Release()
    {

        if (tweener != null)
        {
            tweener.Kill();
        }

        // Returning to centre takes twice timeToTween.
        tweener = HOTween.To(this, timeToTween * 2, new TweenParms()
            .Prop("newTranslation", 0));
    }

    /// <summary>
    /// Unlike Release, this centres at once; CarCollide calls it after a side hit.
    /// </summary>
    public void Reset()
    {

        if (tweener != null)
        {
            tweener.Kill();
        }
        newTranslation = 0f;
    }


    void Update()
    {

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            TurnLeft();
        }
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            TurnRight();
        }
        // Releasing one arrow while the other is held does not recentre, so the most recently
        // started tween keeps running.
        if ((Input.GetKeyUp(KeyCode.RightArrow) && (!Input.GetKey(KeyCode.LeftArrow))) || ((Input.GetKeyUp(KeyCode.LeftArrow)) && (!Input.GetKey(KeyCode.RightArrow))))
        {
            Release();
        }
        if (Input.GetKey(KeyCode.Space))
        {
            LocalPlayer.instance.userInput.DriftBrakesInput = 1.0f;
        }
        else
        {
            LocalPlayer.instance.userInput.DriftBrakesInput = 0.0f;
        }
        LocalPlayer.instance.userInput.SteerInput = newTranslation;
        if (autoGas)
            LocalPlayer.instance.userInput.GasInput = 1.0f;
    }

    void LateUpdate()
    {
        // LateUpdate runs after Update, so in the editor these values override the gas set by
        // autoGas.
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            if (autoGas || Input.GetKey(KeyCode.UpArrow))
                LocalPlayer.instance.userInput.GasInput = 1.0f;
            else
                LocalPlayer.instance.userInput.GasInput = 0.0f;
            if (Input.GetKey(KeyCode.DownArrow))
                LocalPlayer.instance.userInput.BrakesInput = 1.0f;
            else
                LocalPlayer.instance.userInput.BrakesInput = 0.0f;
        }
    }
}
