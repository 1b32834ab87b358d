/*
 * Fixed caption and value pair describing an item property, with an optional money string that is
 * null when not given.
 */
using UnityEngine;

public class ItemProperty {

	public readonly string value;
	public readonly string caption;
	public readonly string money;
	public ItemProperty(string caption, string value, string money = null) {
		this.caption = caption;
		this.value = value;
		this.money = money;
	}
}
