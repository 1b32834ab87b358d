/*
 * Display side of a shop item: an icon, a label and a car preview, with Id read from the item the
 * subclass supplies.
 */
using UnityEngine;

public abstract class BuyableItemView : MonoBehaviourExt
{
	public Texture2D icon;

	public string label;

	public string Id
	{
		get
		{
			return BuyableItem.id;
		}
	}

	public abstract BuyableItem BuyableItem {
		get;
	}
	public abstract void Preview(CarResources car, bool force = false);
}
