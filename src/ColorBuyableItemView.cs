/*
 * A shop colour item: previewing paints the given car's body material with this colour, white
 * unless set.
 */
using UnityEngine;

public class ColorBuyableItemView : BuyableItemView
{
    [SerializeField]
    private PartBuyableItem item;

    public Color color = Color.white;

    public override BuyableItem BuyableItem
    {
        get { return item; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        car.bodyMaterial.color = color;
    }
}
