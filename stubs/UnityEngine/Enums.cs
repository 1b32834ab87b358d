// Stand-in for the engine's enums: KeyCode, RuntimePlatform, ForceMode, TouchPhase.
namespace UnityEngine
{
    /// <summary>
    /// Only a few keys are listed, with the same numbers as Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        Space = 32,
        F = 102,
        G = 103,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        WP8Player = 20
    }

    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }
}
