/*
 * Holds the player's owned cars, upgrade ids and current car, and saves itself locally under
 * "inventory". Cars and upgrades are tracked inventory-wide. Every other item type is owned per
 * car through CurrentCar.boughtItemsId and counts as installed when it is in the car's Slots.
 * Purchase checks ownership, then level, then price, and only then adds the item, which marks the
 * data model changed and saves.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class Inventory : SaveableMonobehaviour
{
    [SerializeField]
    CarBuyableItem currentCar;
        
    public List<CarBuyableItem> boughtCars;
    public List<string> upgrades;

    public event Action<CarBuyableItem> CarChangedEvent;

    public void ResetInventory()
    {
        // Loads the default car asynchronously and works on a clone rather than the loaded view's
        // own item. The old car stays current until the callback runs, and upgrades are not reset.
        AssetsLoader.Load<CarBuyableItemView>("CarAstar", (CarBuyableItemView carView) => 
            {
                CarBuyableItem carBuyableItem = carView.CarBuyableItem.Clone() as CarBuyableItem;

                CurrentCar = carBuyableItem;
                boughtCars = new List<CarBuyableItem>() { CurrentCar };
            });


    }


    public CarBuyableItem CurrentCar
    {
        get { return currentCar; }

        // Private, so every change goes through here and raises CarChangedEvent.
        private set
        {
            currentCar = value; 
            if (CarChangedEvent != null)
                CarChangedEvent(currentCar);
        }
    }

    public CarBuyableItem GetCar(string carID)
    {
        // Returns null when no bought car has that id.
        return boughtCars.FirstOrDefault((carItem) => carItem.id == carID);
        
    }

    #region Pack

    public bool IsGloballyInInventory(string id)
    {
        return IsCarInInventory(id) || IsItemInInventory(id);
    }

    public bool IsItemInInventory(string id)
    {
        // True when any bought car, not only the current one, has the id in its Slots.
        return boughtCars.Any((car) => car.Slots.Contains(id));
    }

    public bool IsCarInInventory(string carID)
    {
        return boughtCars.Any((carItem) => carItem.id == carID);
    }

    public bool IsUpgradeInInventory(string id)
    {
        return upgrades.Contains(id);
    }

    public bool IsInInventory(BuyableItem item)
    {
        if(item.itemType == BuyableItemType.Car)
        {
            return IsCarInInventory(item.id);
        }

        if(item.itemType == BuyableItemType.Upgrade)
        {
            return IsUpgradeInInventory(item.id);
        }

        // Items other than cars and upgrades count as owned only on the current car, so switching
        // cars can change the answer.
        return CurrentCar.boughtItemsId.Contains(item.id);
    }

    public bool IsInstalled(BuyableItem item)
    {
        if(item.itemType == BuyableItemType.Car)
        {
            return (CurrentCar.id == item.id);
        }
        
        return CurrentCar.Slots.Contains(item.id);
    }

    #endregion

    public void SaveCarProperties()
    {
        // Makes the car being edited in the garage current and swaps it into boughtCars by id. If
        // no entry matches, the list is left as it was.
        CarBuyableItem equippedCar = GarageCarController.Instance.currentCar.CarBuyableItem;
        CurrentCar = equippedCar;

        // update car info in players list
        for (int i = 0; i < boughtCars.Count; i++)
        {
            if (equippedCar.id == boughtCars[i].id)
            {
                boughtCars[i] = equippedCar;
                break;
            }
        }

        // CurrentCar is the same object as equippedCar and the swapped entry, so the reset applies
        // to the stored car too.
        CurrentCar.ResetStats();
    }

    #region Purchase

    public void AddItem(BuyableItem item)
    {
        switch (item.itemType)
        {
            case BuyableItemType.Car:
                AddCar(item as CarBuyableItem);
                break;
            case BuyableItemType.Upgrade:
                AddUpgrade(item.id);
                break;
            default:
                CurrentCar.boughtItemsId.Add(item.id);
                break;

        }

        // Runs for every item type, including a car or upgrade that was already owned and skipped.
        MarkAsChanged();

    }

    void AddCar(CarBuyableItem car)
    {
        if (IsCarInInventory(car.id))
            return;
        
        boughtCars.Add(car);
    }

    void AddUpgrade(string id)
    {
        if(IsUpgradeInInventory(id))
            return;
        
        upgrades.Add(id);
    }

    /// <summary>
    /// An owned item returns AlreadyInInventory before level or price are checked. Only a Success
    /// result reaches AddItem and MarkAsBought.
    /// </summary>
    public PurchaseResult Purchase(BuyableItem item)
    {        
        if (IsInInventory(item))
            return PurchaseResult.AlreadyInInventory;
        
        PurchaseResult result = TryToPurchase(item);
        if (result != PurchaseResult.Success)
            return result;
        
        AddItem (item);
        item.MarkAsBought();

        return result;
    }

    PurchaseResult TryToPurchase(BuyableItem item)
    {
        if (!item.MinLevelOk)
            return PurchaseResult.LowLevel;
        
        Price price = item.price;
        return price.Buy();

    }

    #endregion
    public override string keyToSave
    {
        get { return "inventory"; }
    }
}
