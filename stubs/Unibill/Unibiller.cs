// Stand-in for the Unibill store: every purchase fails unless a test has called HostPayNext(true) for the next one.
using System;

public static class Unibiller
{
    static bool payNext;

    public static event Action<PurchasableItem> onPurchaseCompleteEvent;
    public static event Action<PurchasableItem> onPurchaseFailed;

    public static PurchasableItem GetPurchasableItemById(string planId)
    {
        return string.IsNullOrEmpty(planId) ? null : new PurchasableItem(planId);
    }

    public static void initiatePurchase(string purchasableId)
    {
        PurchasableItem item = GetPurchasableItemById(purchasableId);
        bool paid = payNext;
        payNext = false;
        if (paid)
        {
            if (onPurchaseCompleteEvent != null)
                onPurchaseCompleteEvent(item);
        }
        else if (onPurchaseFailed != null)
            onPurchaseFailed(item);
    }

    public static void HostPayNext(bool paid)
    {
        payNext = paid;
    }
}
