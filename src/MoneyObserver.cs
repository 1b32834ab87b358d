/*
 * Keeps a label showing the player's gold, updated through PlayerInfo.MoneyChanged from Start
 * until the object is destroyed.
 */
using UnityEngine;

public class MoneyObserver : MonoBehaviour
{
    public UILabel goldLabel;

    private void Start()
    {
        var playerInfo = DataModel.PlayerInfo;
        playerInfo.MoneyChanged += PlayerInfoOnMoneyChanged;
        goldLabel.text = playerInfo.Gold.ToString();
    }

    private void PlayerInfoOnMoneyChanged(PlayerInfo playerInfo)
    {
        goldLabel.text = playerInfo.Gold.ToString();
    }

    void OnDestroy()
    {
        // If the data model is not initialized, PlayerInfo is not read and no unsubscribe is
        // attempted.
        if (!DataModel.IsInitialized)
        {
            return;
        }
        var playerInfo = DataModel.PlayerInfo;
        if (playerInfo != null)
        {
            playerInfo.MoneyChanged -= PlayerInfoOnMoneyChanged;
        }
    }
}
