using UnityEngine;

public class RateMeController : MonoBehaviour
{
    public string storeUrl = "market://details?id=YOUR_BUNDLE_ID";

    public static RateMeController Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    public void OpenURL()
    {
        Application.OpenURL(storeUrl);
    }
}
