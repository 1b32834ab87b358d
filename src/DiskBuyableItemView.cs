/*
 * A shop entry for a disk part; previewing passes its disk Transform to the car's UpdateDisks.
 */
using UnityEngine;

public class DiskBuyableItemView : BuyableItemView
{
    [SerializeField]
    private PartBuyableItem item;

    public Transform disk;

    public override BuyableItem BuyableItem
    {
        get { return item; }
    }

    public override void Preview(CarResources car, bool force = false)
    {
        car.UpdateDisks(disk);
    }
}
