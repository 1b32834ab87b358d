using UnityEngine;

/// <summary>
/// The garage title: shows the chosen item's name, and its first text again on revert.
/// </summary>
public class GarageTopText : MonoBehaviour
{
    private static GarageTopText instance;

    public UILabel label;
    private string defaultText;

    void Awake()
    {
        instance = this;
        defaultText = label.text;
    }

    public static void UpdateView(BuyableItemView item)
    {
        instance.label.text = item.label;
    }

    public static void RevertView()
    {
        instance.label.text = instance.defaultText;
    }
}
