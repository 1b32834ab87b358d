// Stand-in for FingerGestures: the pinch events, and the host's touches (Host* methods) that drive them and the TB components.
using UnityEngine;

public static class FingerGestures
{
    public delegate void PinchEventHandler(Vector2 fingerPos1, Vector2 fingerPos2);

    public static event PinchEventHandler OnPinchBegin;
    public static event PinchEventHandler OnPinchEnd;

    /// <summary>
    /// The Host* calls stand in for touch detection, which the real FingerGestures does by itself
    /// from device input.
    /// </summary>
    public static void HostFingerDown(GameObject target)
    {
        TBFingerDown down = target.GetComponent<TBFingerDown>();
        if (down != null && down.Listening)
            down.Raise();
    }

    public static void HostFingerUp(GameObject target)
    {
        TBFingerUp up = target.GetComponent<TBFingerUp>();
        if (up != null && up.Listening)
            up.Raise();
    }

    public static void HostTap(GameObject target)
    {
        TBTap tap = target.GetComponent<TBTap>();
        if (tap != null && tap.Listening)
            tap.Raise();
    }

    public static void HostPinchBegin(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (OnPinchBegin != null)
            OnPinchBegin(fingerPos1, fingerPos2);
    }

    public static void HostPinchEnd(Vector2 fingerPos1, Vector2 fingerPos2)
    {
        if (OnPinchEnd != null)
            OnPinchEnd(fingerPos1, fingerPos2);
    }
}
