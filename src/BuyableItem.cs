/*
 * Base for shop items: it holds id, price, bonus, minimum level and type as serialized fields, and
 * saves or loads them through dictionary helpers. Subclasses decide which cars can use an item and
 * what marking it bought does.
 */
using System;
using System.Collections.Generic;

[Serializable]
public abstract class BuyableItem : ISerializable
{
	public bool MinLevelOk {
		get {
			// A player whose level equals minLevel already qualifies.
			return minLevel <= DataModel.PlayerInfo.Level;
		}
	}
	
	#region Serializable
	public string id = string.Empty;
	
	public Price price = new Price();
	
	public float itemBonus = 1.0f;
	
	public int minLevel = 1;
	
	public BuyableItemType itemType;
	#endregion

	public abstract bool CanBeUsed(string carId);

	public virtual List<ItemProperty> GetProperties() {
		return new List<ItemProperty>();
	}

	public abstract void MarkAsBought();

	public Dictionary<string, object> Save()
	{
		return this.SimpleSerialize();
	}


	public void Load(Dictionary<string, object> data)
	{
		this.LoadFromDictionary(data);
	}
}
