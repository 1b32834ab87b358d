/*
 * Singleton whose Activate turns one camera on and another off; Instance is cleared when the
 * object is destroyed.
 */
using UnityEngine;

public class FinishCameraEnabler : MonoBehaviour
{
    public static FinishCameraEnabler Instance { get; private set; }

	public Camera disableCamera;
	public Camera enableCamera;

    void Awake()
    {
        Instance = this;
    }

	public void Activate()
	{
		enableCamera.enabled = true;
		disableCamera.enabled = false;
	}

    void OnDestroy()
    {
        Instance = null;
    }
}
