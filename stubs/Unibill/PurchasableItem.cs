// Stand-in for Unibill's PurchasableItem: a store item by id; without a store connection it has no localized price.
public class PurchasableItem
{
    public readonly string Id;

    public PurchasableItem(string id)
    {
        Id = id;
    }

    public string localizedPriceString
    {
        get { return null; }
    }
}
