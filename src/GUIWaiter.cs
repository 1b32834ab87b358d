/*
 * Singleton that tracks one wait window and one OK dialog through Windows. Each show first hides
 * the window of the same kind that it opened before, and the dialog also hides the wait window.
 */
using UnityEngine;
using ME;

public class GUIWaiter : MonoBehaviour
{
    public static GUIWaiter Instance { get; private set; }

	private Window waitWindow;
	private Window errorWindow;

    void Awake()
    {
        Instance = this; 
    }

    public void ShowLoading()
	{
		this.CloseLoading();
        // The new window replaces the stored reference that CloseLoading hides.
        waitWindow = Windows.Show(Windows.WindowType.WaitWindow);
	}

    public void CloseLoading()
    {   
        if (waitWindow != null)
        {
            waitWindow.Hide();
        }
    }

    public void ShowDialog()
    {
        this.CloseLoading();
        this.CloseDialog();
        errorWindow = Windows.Show(Windows.WindowType.OkWindow);
    }

    public void CloseDialog() 
	{
        if (errorWindow != null)
        {
            errorWindow.Hide();
        }
	}
}
