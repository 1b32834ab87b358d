using UnityEngine;

/// <summary>
/// The marker of the car's place in the garage, shown while the cars are browsed.
/// </summary>
public class SlotVector : MonoBehaviour
{
    private static SlotVector current;

    public static bool _active;

    public GameObject marker;

    void Awake()
    {
        current = this;
    }

    public static void ShowCurrent()
    {
        _active = true;
        current.marker.SetActive(true);
    }

    public static void HideCurrent()
    {
        _active = false;
        current.marker.SetActive(false);
    }
}
