/*
 * Back button for the garage. Each click first hides an active slot view, then closes the topmost
 * window, or else leaves the item preview, or else loads the StartMenu scene.
 */
using ME;
using UnityEngine;

public class ButtonHide : MonoBehaviour
{
    public TestShow testShow;

    public ScrollViewLoader scrollView;

    public CheckCarShopUpdates[] carShopUpdates;

    public GameObject policeLines;

    void OnClick()
    {
        if (SlotVector._active)
        {
            SlotVector.HideCurrent();
        }
        // Each step returns true when it handled the click, so a later step runs only if the
        // earlier ones did nothing.
        if (this.HideWindow())
        {
            return;
        }

        if (this.RevertCar())
        {
            return;
        }

        this.GoToScene();
    }

    bool HideWindow()
    {
        if (ME.Windows.GetCountCreated() <= 0)
        {
            return false;
        }

        Window window = ME.Windows.GetLastWindow();
        window.Hide();
        return true;
    }

    bool RevertCar()
    {
        if (!this.testShow.isShowing)
        {
            return false;
        }

        foreach (CheckCarShopUpdates item in carShopUpdates)
        {
            item.Init();
        }

        this.testShow.Hide();
        GarageTopText.RevertView();

        ScrollItemView itemView = this.scrollView.CenterScrollItemView();
        // With no centered item, the preview is left, but the car is not reverted and nothing is
        // unloaded.
        if (itemView == null || itemView.item == null)
        {
            return true;
        }
        BuyableItem buyableItem = itemView.item.BuyableItem;

        // A previewed car is swapped back whole; any other item type is reverted on the current
        // car.
        if (buyableItem.itemType == BuyableItemType.Car)
        {
            GarageCarController.Instance.RevertBack();
        }
        else
        {
            GarageCarController.Instance.currentCar.Revert(buyableItem);
        }

        this.scrollView.Unload();
        AssetsLoader.Unload();
        
        this.policeLines.SetActive(false);
        return true;
    }

    void GoToScene()
    {
        Loading.LoadScene("StartMenu");
    }
}
