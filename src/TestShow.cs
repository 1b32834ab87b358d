/*
 * Toggles two groups of Showable panels in opposite directions. Show shows showables and hides
 * hidables, while Hide reverses both and also hides the buy button root.
 */
using UnityEngine;

public class TestShow : MonoBehaviour 
{
	public Showable[] showables;
    public Showable[] hidables;
	public bool isShowing;
	
	public void Show()
	{
        foreach (var showable in showables)
	    {
	        showable.Show();
	    }

        foreach (var showable in hidables)
        {
            showable.Hide();
        }
		isShowing = true;
	}
	
	public void Hide()
	{
        foreach (var showable in showables)
        {
            showable.Hide();
        }
        foreach (var showable in hidables)
        {
            showable.Show();
        }
        isShowing = false;
        BuyButton.Instance.root.Hide();
	}
}
