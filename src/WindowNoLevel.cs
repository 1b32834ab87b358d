using ME;
using UnityEngine;

/// <summary>
/// The window telling the level a mission or item needs.
/// </summary>
public class WindowNoLevel : MonoBehaviour
{
    public UILabel label;

    public static void ShowNoLevel(int minLevel)
    {
        Window window = Windows.Show(Windows.WindowType.NoLevelWindow);
        window.GetComponent<WindowNoLevel>().label.text = string.Format(Localization.Get("NoLevelKey"), minLevel);
    }
}
