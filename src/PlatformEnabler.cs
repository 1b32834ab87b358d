/*
 * Shows the object only on the chosen platform when on is true, or only on other platforms when on
 * is false.
 */
using UnityEngine;

public class PlatformEnabler : MonoBehaviour
{
    public RuntimePlatform platform;
    public bool on;

    private void Start()
    {
        if ( Application.platform == platform )
        {
            gameObject.SetActive( on );
        }
        else
        {
            gameObject.SetActive(!on);
        }
    }
}
