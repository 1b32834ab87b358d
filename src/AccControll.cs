/*
 * Turns sideways device tilt into steering for the local player when the accelerometer control
 * type is selected, and holds gas at full while autoGas is set. Each frame the tilt is read, or
 * added up while Nitro sets a nonzero inertia. It is then eased from the previous frame's value,
 * scaled by a multiplier derived from sensitivity, and written to SteerInput.
 */
using UnityEngine;

public class AccControll : MonoBehaviour
{
    float iPx;
    float lastiPx;
    public float inertia = 0.0f;
    public float speed = 0.5f;
    public float multiplier = 1.0f;
    public float moveThreshold = 0.1f;
    public float smoothFactor = 3.0f;
    public bool autoGas = true;

    private float _multiplier = 1.0f;

    void Start()
    {
        if (Constants.Default.controllType != Constants.ControllType.ACC)
        {
            enabled = false;
        }
        float sensitivity = PlayerPrefs.GetFloat("control_sensitivity", 0.5f);
        // The stored preference (default 0.5) goes through GameSystem.mapRange with the ranges
        // 0..1 and 0..2 before it scales multiplier. Start runs once, so later preference changes
        // do not reach this component.
        sensitivity = GameSystem.mapRange(0.0f, 1.0f, 0.0f, 2.0f, sensitivity);
        _multiplier = multiplier * sensitivity;
    }

    public void Nitro(bool use)
    {
        if (use)
        {
            inertia = 0.08f;
        }
        else
        {
            inertia = 0.0f;
        }
    }

    void Update()
    {
        if (inertia > 0)
            iPx += inertia * inertia * Input.acceleration.x;
        else
            iPx = Input.acceleration.x;
        // Tilt within moveThreshold is a dead zone that eases back to zero. The lerp factor
        // smoothFactor*deltaTime closes about 3*0.0167 = 5% of the gap per frame at 60 fps.
        if (Mathf.Abs(iPx) > moveThreshold)
        {
            iPx = Mathf.Lerp(lastiPx, iPx, smoothFactor * Time.deltaTime);
        }
        else
        {
            iPx = Mathf.Lerp(lastiPx, 0f, smoothFactor * Time.deltaTime);
        }

        float newTranslation = iPx * _multiplier;
        LocalPlayer.instance.userInput.SteerInput = newTranslation;
        lastiPx = iPx;
        
        if (autoGas)
            LocalPlayer.instance.userInput.GasInput = 1.0f;
    }
}
