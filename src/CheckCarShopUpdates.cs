using System.Linq;
using UnityEngine;
using DataModelV1.GarageUpgrade;

/// <summary>
/// Shows the new badge on a shop tab while any of its items for the current car is not yet watched.
/// </summary>
public class CheckCarShopUpdates : MonoBehaviour
{
    public BuyableItemType itemType;
    public GameObject newIcon;

    void Start()
    {
        Init();
    }

    public void Init()
    {
        GarageManager.Instance.GetItems(DataModel.Inventory.CurrentCar, itemType, items =>
            newIcon.SetActive(items.Any(item => GarageItemsObserver.Instance.IsNotWatched(item.Id))));
    }
}
