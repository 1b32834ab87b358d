// The session's part for the shop: the car shop with the host's items, a part bought, a car refused.
using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// Every tab is opened in enum order (Car, Disk, Color, Upgrade), each grid cell is printed as
/// label and gold price, marked if already bought or new, and Back is clicked before the next tab.
/// </summary>
public static class ShopSession
{
	public static void Run()
	{
		ShopScene.AddItems();
		Loading.LoadScene("CarShop");
		Host.Frame();
		Console.WriteLine("Car shop: " + GarageCarController.Instance.currentCar.Id + " on the podium");
		foreach (BuyableItemType type in Enum.GetValues(typeof(BuyableItemType)))
		{
			Click(ShopScene.Tabs[type]);
			var cells = ShopScene.Items.gridRoot.GetComponentsInChildren<ScrollItemView>()
				.Select(c => c.item.label + " " + c.item.BuyableItem.price.gold + (c.boughtIcon.activeSelf ? " (yours)" : "") + (c.newIcon.activeSelf ? " (new)" : ""));
			Console.WriteLine("  " + type + ": " + string.Join(", ", cells));
			Click(ShopScene.Back);
		}

		// The first part not yet bought (a later run finds the first ones installed).
		foreach (var type in new[] { BuyableItemType.Disk, BuyableItemType.Color })
		{
			// Installed is read right after the tab opens, before any Buy click, so it tells
			// whether this part was already on the car.
			Click(ShopScene.Tabs[type]);
			bool installed = ShopScene.Installed.activeSelf;
			Console.WriteLine("Preview: " + ShopScene.Title.text + " on " + GarageCarController.Instance.currentCar.Id + (installed ? ", installed already" : " for " + ShopScene.Price.text + " gold"));
			// Gold is kept from before the click so the purchase prints as before and after.
			int gold = DataModel.PlayerInfo.Gold;
			if (!installed)
			{
				Click(ShopScene.Buy);
				Console.WriteLine("Buy it: gold " + gold + " -> " + DataModel.PlayerInfo.Gold + ", installed " + string.Join(", ", DataModel.Inventory.CurrentCar.Slots));
			}
			Click(ShopScene.Back);
			// Only the first part not yet installed is bought; an installed Disk lets the loop go
			// on to Color, and a second run may buy nothing.
			if (!installed)
				break;
		}

		Click(ShopScene.Tabs[BuyableItemType.Car]);
		// Next moves the podium to another car, and the Buy that follows is reported as refused.
		Click(ShopScene.Next);
		Console.WriteLine("Preview: " + GarageCarController.Instance.currentCar.Id + " for " + ShopScene.Price.text + " gold");
		Click(ShopScene.Buy);
		// Any created window is taken to be the not-enough-money window that BuyButton shows on
		// that result; with none, the line says no window.
		Console.WriteLine("Buy it: refused, " + (ME.Windows.GetCountCreated() > 0 ? "not enough money" : "no window") + ", still " + DataModel.PlayerInfo.Gold + " gold and " + DataModel.Inventory.boughtCars.Count + " car");
		// The first Back closes the window, the second puts the player's car back on the podium,
		// and the third leaves the shop.
		Click(ShopScene.Back);
		Click(ShopScene.Back);
		Console.WriteLine("Back: window closed, then " + GarageCarController.Instance.currentCar.Id + " back on the podium");
		Click(ShopScene.Back);
		Console.WriteLine("Back: " + Application.loadedLevelName);
	}

	/// <summary>
	/// The click is the OnClick message sent to the button's object, then one frame runs so its
	/// effects show before the next read.
	/// </summary>
	static void Click(GameObject button)
	{
		button.SendMessage("OnClick");
		Host.Frame();
	}
}
