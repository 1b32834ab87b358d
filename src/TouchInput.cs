using UnityEngine;

/// <summary>
/// The engine's touches as the garage camera reads them.
/// </summary>
public static class TouchInput
{
    public static int touchCount
    {
        get { return Input.touchCount; }
    }

    public static Touch[] touches
    {
        get { return Input.touches; }
    }

    public static bool isTouchDown()
    {
        return Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Began;
    }
}
