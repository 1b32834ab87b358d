using System;
using System.Collections.Generic;

/// <summary>
/// Shop data of a car part (disk, colour, upgrade). An empty cars list means it fits every car.
/// </summary>
[Serializable]
public class PartBuyableItem : BuyableItem
{
    public List<string> cars = new List<string>();

    public override bool CanBeUsed(string carId)
    {
        return cars.Count == 0 || cars.Contains(carId);
    }

    public override void MarkAsBought()
    {
    }
}
