// Stand-in for FingerGestures' TBComponent: base of the touch toolbox components and their event type.
using UnityEngine;

public class TBComponent : MonoBehaviour
{
    public delegate void EventHandler<T>(T sender) where T : TBComponent;

    internal bool Listening
    {
        get { return enabled && gameObject.activeInHierarchy; }
    }
}
