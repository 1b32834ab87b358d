using ME;
using UnityEngine;

/// <summary>
/// The buy panel of the chosen item: its price and whether it is to buy, to install or installed.
/// A click buys the item if needed, installs it on the shown car and saves.
/// </summary>
public class BuyButton : MonoBehaviour
{
    public static BuyButton Instance { get; private set; }

    public Showable root;
    public ScrollViewLoader scrollView;
    public UILabel priceLabel;
    public GameObject buyState;
    public GameObject installState;
    public GameObject installedState;

    private BuyableItem item;

    void Awake()
    {
        Instance = this;
    }

    public void Init(BuyableItem item)
    {
        this.item = item;
        root.Show();
        UpdateView();
    }

    private void UpdateView()
    {
        var inventory = DataModel.Inventory;
        bool own = inventory.IsInInventory(item);
        bool installed = inventory.IsInstalled(item);
        priceLabel.text = item.price.gold.ToString();
        buyState.SetActive(!own && !installed);
        installState.SetActive(own && !installed);
        installedState.SetActive(installed);
    }

    void OnClick()
    {
        var inventory = DataModel.Inventory;
        if (item == null || inventory.IsInstalled(item)) return;

        // A car is bought as the copy previewed on the podium.
        CarBuyableItem car = GarageCarController.Instance.currentCar.CarBuyableItem;
        if (!inventory.IsInInventory(item))
        {
            var result = inventory.Purchase(item.id == car.id ? car : item);
            if (result == PurchaseResult.NotEnoughGold) Windows.Show(Windows.WindowType.NotEnoughMoney);
            if (result == PurchaseResult.LowLevel) WindowNoLevel.ShowNoLevel(item.minLevel);
            if (result != PurchaseResult.Success) return;
        }

        // A part takes the slot of its kind on the shown car.
        if (item.itemType != BuyableItemType.Car)
        {
            if (!car.boughtItemsId.Contains(item.id)) car.boughtItemsId.Add(item.id);
            car.Slots.RemoveAll(slot => AssetsLoader.GetItemDirectory(slot) == item.itemType.ToString());
            car.Slots.Add(item.id);
        }
        inventory.SaveCarProperties();
        inventory.MarkAsChanged();

        UpdateView();
        scrollView.previousChosenObject.GetComponent<ScrollItemView>().UpdateOwn();
    }
}
