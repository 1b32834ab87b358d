/*
 * Quits the application when the object receives OnClick.
 */
using UnityEngine;

public class ApplicationQuit : MonoBehaviour
{
    void OnClick()
    {
        Application.Quit();
    }
}
