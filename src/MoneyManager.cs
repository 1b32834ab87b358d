using System;
using UnityEngine;

/// <summary>
/// Buys gold packs through the store. A paid pack adds its gold (goldAmounts[i] for productIds[i])
/// and marks the player as one who has paid.
/// </summary>
public class MoneyManager : MonoBehaviour
{
    public static MoneyManager Instance { get; private set; }

    public string[] productIds;
    public int[] goldAmounts;

    void Awake()
    {
        Instance = this;
        Unibiller.onPurchaseCompleteEvent += OnPurchased;
    }

    void OnDestroy()
    {
        Unibiller.onPurchaseCompleteEvent -= OnPurchased;
    }

    public void Purchase(string productId)
    {
        Unibiller.initiatePurchase(productId);
    }

    private void OnPurchased(PurchasableItem item)
    {
        int index = Array.IndexOf(productIds, item.Id);
        if (index < 0) return;
        var playerInfo = DataModel.PlayerInfo;
        playerInfo.Gold += goldAmounts[index];
        playerInfo.PaidOnce = true;
    }
}
