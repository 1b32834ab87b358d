/*
 * On the Escape key, closes the topmost window at once, or, if no window is open, sends OnClick to
 * the back button object.
 */
using ME;
using UnityEngine;

public class CarShopBackButton : MonoBehaviour
{
    [SerializeField]
    private GameObject backButton;

    void Update()
    {
        if (!Input.GetKeyUp(KeyCode.Escape))
        {
            return;
        }

        Window window = Windows.GetLastWindow();
        if (window != null)
        {
            window.Hide(0);
        }
        else
        {
            this.backButton.SendMessage("OnClick");
        }
    }
}
