/*
 * Shows one cell of the garage item list, bound to a BuyableItemView. Init shows its icon and
 * label and sets the owned and new badges. A click selects the item for buying, previews it on the
 * current car and marks it watched. Unload drops the item, so later refreshes and clicks do
 * nothing.
 */
using System;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;
using UnityEngine;
using DataModelV1;
using DataModelV1.GarageUpgrade;

public class ScrollItemView : MonoBehaviourExt {
    [NonSerialized]
    [HideInInspector]
    public BuyableItemView item;
    public UITexture texture;
    public UILabel text;
    public GameObject newIcon;
    public GameObject boughtIcon;

    public void UpdateNewIcons() {
        if (item == null) return;
        newIcon.SetActive(GarageItemsObserver.Instance.IsNotWatched(item.Id));
    }

    public void Init(BuyableItemView itemView) {
        item = itemView;
        texture.mainTexture = itemView.icon;
        text.text = itemView.label;
        UpdateOwn();
        UpdateNewIcons();
    }

    public void UpdateOwn() {
        if (item == null) return;
        bool own = DataModel.Inventory.IsInInventory(item.BuyableItem);
        boughtIcon.SetActive(own);
    }

    private void OnClick() {
        if (item == null) return;
        CarBuyableItemView carBuyableItemView = GarageCarController.Instance.currentCar;
        // Marks this cell as the chosen object on the buy button's list before the selection is
        // shown.
        BuyButton.Instance.scrollView.previousChosenObject = gameObject;
        BuyButton.Instance.Init(item.BuyableItem);
        GarageTopText.UpdateView(item);
        if (carBuyableItemView != null) item.Preview(carBuyableItemView.carResources, false);
        GarageItemsObserver.Instance.Watch(item.Id);
        if (newIcon.activeInHierarchy) newIcon.SetActive(false);
        AssetsLoader.Unload();
    }

    public void Unload() {
        item = null;
    }
}
