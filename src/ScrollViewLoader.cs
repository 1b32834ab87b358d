/*
 * Fills a centering grid with one ScrollItemView per item of a chosen type for the garage's
 * current car, and makes the centered cell act as the selection. LoadItems clears the old cells
 * and asks GarageManager for the items. In the callback it builds the cells, lays out the grid and
 * centers on the cell whose item the car already has, or on the first cell. When centering
 * finishes, the centered cell is sent an OnClick message unless it is previousChosenObject, so
 * centering by drag or by MoveNext selects an item. Money changes refresh the new badge on every
 * cell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DataModelV1;

public class ScrollViewLoader : MonoBehaviour {
    public ScrollItemView prefab;
    public UICenterOnChild gridRoot;
    public GarageCarController garageCarController;
    public GameObject centerObject;

    [SerializeField]
    private UIScrollView scrollView;

    private UIGrid grid;
    private readonly List<ScrollItemView> currentItems = new List<ScrollItemView>();
    public GameObject previousChosenObject;

    private void Start() {
        gridRoot.onFinished += () => {
            var centeredObject = gridRoot.centeredObject;
            // The comparison with previousChosenObject keeps the cell already chosen from being
            // sent OnClick again.
            if (previousChosenObject != centeredObject) centeredObject.SendMessage("OnClick");
        };
        DataModel.PlayerInfo.MoneyChanged += UpdateNewItems;
    }

    private void OnDestroy() {
        if (DataModel.PlayerInfo != null)
            DataModel.PlayerInfo.MoneyChanged -= UpdateNewItems;
    }

    private void UpdateNewItems(PlayerInfo playerInfo) {
        foreach (var item in currentItems) {
            item.UpdateNewIcons();
        }
    }

    private void Clear() {
        foreach (var itemView in currentItems) {
            Destroy(itemView.gameObject);
        }
        currentItems.Clear();
        // Reset here so the first centering after a reload always sends OnClick.
        previousChosenObject = null;
    }

    public void Unload() {
        foreach (var itemView in currentItems) {
            itemView.Unload();
        }
    }

    public void LoadItems(BuyableItemType type) {
        Clear();
        if (grid == null) grid = gridRoot.GetComponent<UIGrid>();
        CarBuyableItem carItem = garageCarController.currentCar.CarBuyableItem;
        GarageManager.Instance.GetItems(carItem, type, items => {
            Transform selected = null;
            foreach (var item in items) {
                ScrollItemView scrollItemView = MonoBehaviourExt.Instantiate(prefab);
                currentItems.Add(scrollItemView);
                scrollItemView.SetParent(gridRoot.transform);
                scrollItemView.Init(item);
                // Later matches overwrite earlier ones, so the last item the car contains is the
                // one centered.
                if (carItem.CarContains(item.BuyableItem)) {
                    selected = scrollItemView.transform;
                }
            }
            grid.Reposition();
            scrollView.ResetPosition();

            if (currentItems.Count > 0)
                gridRoot.CenterOn(selected ?? currentItems[0].transform, true);

            centerObject.SetActive(currentItems.Count > 0);
        });
    }

    private int IndexOfObject(GameObject go) {
        for (int i = 0; i < currentItems.Count; i++) {
            if (currentItems[i].gameObject == go) return i;
        }
        return -1;
    }

    public ScrollItemView CenterScrollItemView() {
        // First throws when the list is non-empty but none of its cells is the centered object.
        return currentItems.Count == 0 ? null : 
            currentItems.First(item => item.gameObject == gridRoot.centeredObject);
    }

    public void MoveNext(bool forward) {
        int centerIndex = IndexOfObject(gridRoot.centeredObject);
        if (centerIndex == -1) return;
        if (forward) {
            centerIndex = (centerIndex + 1) % currentItems.Count;
        } else {
            // The C# remainder keeps the sign, so from index 0 this gives -1 and wraps to the last
            // cell; going forward from the last of 5 cells gives 5 % 5 = 0.
            centerIndex = (centerIndex - 1) % currentItems.Count;
            if (centerIndex < 0) centerIndex = currentItems.Count - 1;
        }
        gridRoot.CenterOn(currentItems[centerIndex].transform, false);
    }
}
