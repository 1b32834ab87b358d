/*
 * Opens the window of windowType when clicked.
 */
using UnityEngine;

public class ShowWindowOnClick : MonoBehaviour
{
    public ME.Windows.WindowType windowType;

    private void OnClick()
    {
        ME.Windows.Show(windowType);
    }
}
