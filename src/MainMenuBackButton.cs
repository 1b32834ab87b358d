/*
 * On Escape, closes the topmost window at once, or opens the exit window when no window is open.
 */
using ME;
using UnityEngine;

public class MainMenuBackButton : MonoBehaviour
{
    void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        Window window = Windows.GetLastWindow();
        if (window == null)
        {
            Windows.Show(Windows.WindowType.ExitWindow);
        }
        else
        {
            window.Hide(0);
        }
    }
}
