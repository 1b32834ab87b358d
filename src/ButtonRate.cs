/*
 * A click opens the rating URL through RateMeController's singleton.
 */
using UnityEngine;

public class ButtonRate : MonoBehaviour
{
    void OnClick()
    {
        RateMeController.Instance.OpenURL();
    }
}
