/*
 * Hides the assigned window after delay, on a click or on a tap from the optional TBTap.
 */
using ME;
using UnityEngine;

public class ButtonHideWindow: MonoBehaviour 
{
	public Window window;
	public TBTap tbTap;

    public float delay;

	public void Hide()
	{
		window.Hide(delay);
	}

    void OnEnable()
    {
        // Subscribing in OnEnable and unsubscribing in OnDisable keeps taps from reaching a
        // disabled button.
        if (this.tbTap != null)
        {
            this.tbTap.OnTap += OnTap;
        }
    }

    void OnDisable()
    {
        if (this.tbTap != null)
        {
            this.tbTap.OnTap -= OnTap;
        }
    }

    private void OnTap(TBTap sender)
    {
        this.Hide();
    }

    void OnClick()
    {
        this.Hide();
    }
}
