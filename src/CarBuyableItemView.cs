using UnityEngine;

/// <summary>
/// A car of the shop: the garage model with its data. Previewing it puts this car on the podium.
/// </summary>
public class CarBuyableItemView : BuyableItemView
{
    [SerializeField]
    private CarBuyableItem carItem;

    public CarResources carResources;

    public CarBuyableItem CarBuyableItem
    {
        get { return carItem; }
        set { carItem = value; }
    }

    public override BuyableItem BuyableItem
    {
        get { return carItem; }
    }

    /// <summary>
    /// A bought car shows with the player's parts, another as the shop has it. Unless forced, the car
    /// already on the podium is not rebuilt.
    /// </summary>
    public override void Preview(CarResources car, bool force = false)
    {
        var garage = GarageCarController.Instance;
        if (!force && garage.currentCar != null && garage.currentCar.Id == Id) return;
        garage.Show(this, DataModel.Inventory.GetCar(Id) ?? (CarBuyableItem)carItem.Clone());
    }

    /// <summary>
    /// Takes a previewed part off by rebuilding the car with its installed parts.
    /// </summary>
    public void Revert(BuyableItem item)
    {
        if (carItem.Slots.Contains(item.id)) return;
        GarageCarController.Instance.Show(carItem);
    }
}
