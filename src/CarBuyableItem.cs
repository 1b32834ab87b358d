using System;
using System.Collections.Generic;

/// <summary>
/// A car's shop data and stats. Slots holds the ids of the installed parts, boughtItemsId the ids
/// of the parts bought for this car.
/// </summary>
[Serializable]
public class CarBuyableItem : BuyableItem
{
    public float maxSpeed;
    public float acceleration;
    public float transmission;
    public float brakes;
    public float grip;
    public int rank;
    public float fuel = 75;
    public float health = 100;

    public List<string> Slots = new List<string>();
    public List<string> boughtItemsId = new List<string>();

    public float CarBonus
    {
        get { return itemBonus; }
    }

    public float Fuel
    {
        get { return fuel; }
    }

    public float Health
    {
        get { return health; }
    }

    public object Clone()
    {
        var clone = (CarBuyableItem)MemberwiseClone();
        clone.Slots = new List<string>(Slots);
        clone.boughtItemsId = new List<string>(boughtItemsId);
        return clone;
    }

    /// <summary>
    /// Puts every installed part on the given car model.
    /// </summary>
    public void Preview(CarResources car)
    {
        foreach (var slot in Slots)
        {
            AssetsLoader.Load<BuyableItemView>(slot, view =>
            {
                if (view != null) view.Preview(car, true);
            });
        }
    }

    /// <summary>
    /// Takes the stats back from the shop's car; the player's parts and purchases stay.
    /// </summary>
    public void ResetStats()
    {
        AssetsLoader.Load<CarBuyableItemView>(id, view =>
        {
            if (view == null) return;
            var shop = view.CarBuyableItem;
            maxSpeed = shop.maxSpeed;
            acceleration = shop.acceleration;
            transmission = shop.transmission;
            brakes = shop.brakes;
            grip = shop.grip;
            rank = shop.rank;
            fuel = shop.fuel;
            health = shop.health;
            itemBonus = shop.itemBonus;
        });
    }

    public bool CarContains(BuyableItem item)
    {
        return item.id == id || Slots.Contains(item.id);
    }

    public override bool CanBeUsed(string carId)
    {
        return true;
    }

    /// <summary>
    /// The parts a car comes with are the player's once the car is bought.
    /// </summary>
    public override void MarkAsBought()
    {
        foreach (var slot in Slots)
        {
            if (!boughtItemsId.Contains(slot)) boughtItemsId.Add(slot);
        }
    }
}
