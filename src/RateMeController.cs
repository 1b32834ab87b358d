/*
 * Opens the store page at storeUrl; Instance is the most recently awakened copy.
 */
using UnityEngine;

public class RateMeController : MonoBehaviour
{
    public string storeUrl;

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
