// Stand-in for the Unibill store: every purchase fails unless a test has called HostPayNext(true) for the next one.
using System;

public static class Unibiller
{
    static bool payNext;

    public static event Action<PurchasableItem> onPurchaseCompleteEvent;

    public static PurchasableItem GetPurchasableItemById(string planId)
    {
        return string.IsNullOrEmpty(planId) ? null : new PurchasableItem(planId);
    }

    public static void initiatePurchase(string purchasableId)
    {
        PurchasableItem item = GetPurchasableItemById(purchasableId);
        bool paid = payNext;
        payNext = false;
        if (paid && onPurchaseCompleteEvent != null)
            onPurchaseCompleteEvent(item);
    }

    public static void HostPayNext(bool paid)
    {
        payNext = paid;
    }
}
