/*
 * Hides the top window after delay when clicked or when the linked TBTap reports a tap; nothing
 * happens if no window is open.
 */
using UnityEngine;

public class HideLastWindow : MonoBehaviour
{
    public TBTap tbTap;
    public float delay;

    public void Hide()
    {
        var window = ME.Windows.GetLastWindow();
        if (window != null)
        {
            window.Hide(delay);
        }
    }
    private void OnEnable()
    {
        // The tap handler is attached only while enabled and is removed in OnDisable.
        if (tbTap != null)
        {
            tbTap.OnTap += OnTap;
        }
    }

    private void OnDisable()
    {
        if (tbTap != null)
        {
            tbTap.OnTap -= OnTap;
        }
    }

    private void OnTap(TBTap sender)
    {
        Hide();
    }

    private void OnClick()
    {
        Hide();
    }
}
