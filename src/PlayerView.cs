/*
 * Fills labels once at Start with the player's name, level, gold and bought-car count; they are
 * not refreshed afterwards.
 */
using UnityEngine;

public class PlayerView : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel levelLabel;
    public UILabel goldLabel;
    public UILabel carsLabel;

	private void Start()
	{
	    PlayerInfo playerInfo = DataModel.PlayerInfo;
		nameLabel.text = playerInfo.PlayerName;
	    levelLabel.text = playerInfo.Level.ToString();
	    goldLabel.text = playerInfo.Gold.ToString();
	    carsLabel.text = DataModel.Inventory.boughtCars.Count.ToString();
	}
}
