/*
 * Buy button for a store item: shows the item's localized price and sends the purchase, by key, to
 * MoneyManager.
 */
using UnityEngine;

public class CoinsBuyButton : MonoBehaviour
{
    public string key;
    public UILabel costLabel;

    private void Start()
    {
        PurchasableItem item = Unibiller.GetPurchasableItemById(key);
        // Otherwise the label keeps whatever text it already has.
        if ( item != null && !string.IsNullOrEmpty(item.localizedPriceString) && costLabel!=null)
        {
            costLabel.text = item.localizedPriceString;
        }
    }

    public void OnClick()
    {
        MoneyManager.Instance.Purchase(key);
    }
}
