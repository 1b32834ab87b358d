/*
 * Tab button that loads its item type into the list loader and shows the buyable panel; for cars
 * it shows the current slot first.
 */
using UnityEngine;
using DataModelV1;

public class ScrollViewLoaderClick : MonoBehaviour {
    public ScrollViewLoader scrollViewLoader;
    public BuyableItemType itemType;
    public TestShow showBuyable;

    private void OnClick() {
        if (itemType == BuyableItemType.Car) SlotVector.ShowCurrent();
        scrollViewLoader.LoadItems(itemType);
        showBuyable.Show();
    }
}
