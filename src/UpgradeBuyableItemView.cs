using UnityEngine;

public class UpgradeBuyableItemView : BuyableItemView
{
    [SerializeField]
    private PartBuyableItem item;

    public override BuyableItem BuyableItem
    {
        get { return item; }
    }

    /// <summary>
    /// An upgrade changes nothing that the model shows.
    /// </summary>
    public override void Preview(CarResources car, bool force = false)
    {
    }
}
