/*
 * Holds a gold price and spends it from the player's balance. Buy checks the balance and deducts,
 * BuyWithWindow opens the matching window on failure, and CompareTo orders prices by gold
 * difference.
 */
using System;
using System.Collections.Generic;
using ME;

public enum PurchaseResult {
    Success,
    NotEnoughGold,
    NotEnoughCash,
    WrongType,
    Banned,
    AlreadyInInventory,
    LowLevel
}


[Serializable]
public class Price: IComparable<Price>, ISerializable {

    public int gold;

    public PurchaseResult Buy() {
        var playerInfo = DataModel.PlayerInfo;
        // A failed check returns before the deduction, so gold stays untouched.
        if (!playerInfo.IsEnoughGold(gold)) {
            return PurchaseResult.NotEnoughGold;
        }
        playerInfo.Gold -= gold;
        return PurchaseResult.Success;
    }

    public PurchaseResult BuyWithWindow() {
        var result = Buy();
        if (result == PurchaseResult.NotEnoughGold) {
            Windows.Show(Windows.WindowType.NotEnoughMoney);
        }
        if (result == PurchaseResult.WrongType) {
            Windows.Show(Windows.WindowType.OkWindow);
        }
        return result;
    }

    public bool CanBuy() {
        // Unlike Buy, a price of zero or less counts as not buyable here.
        return gold > 0 && DataModel.PlayerInfo.Gold >= gold;
    }

    #region ISerializable implementation
    public Dictionary<string, object> Save() {
        return this.SimpleSerialize();
    }

    public void Load(Dictionary<string, object> data) {
        this.LoadFromDictionary(data);
    }
    #endregion

    #region IComparable implementation

    public int CompareTo(Price other) {
        return gold - other.gold;
    }

    #endregion

}
