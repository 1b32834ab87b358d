// Stand-in for NGUI's UIToggle: an on/off value that starts as startsActive.
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    public bool startsActive;

    bool started;
    bool isActive;

    public bool value
    {
        get { return started ? isActive : startsActive; }
        set
        {
            if (started)
                isActive = value;
            else
                startsActive = value;
        }
    }

    void Start()
    {
        isActive = startsActive;
        started = true;
    }
}
