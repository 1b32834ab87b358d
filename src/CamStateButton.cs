/*
 * A click toggles the garage camera between zoomed in and zoomed out.
 */
using UnityEngine;

public class CamStateButton : MonoBehaviour
{
    public GUI_CameraStateSwitcher switcher;

    void OnClick()
    {
        this.switcher.Toggle();
    }
}
