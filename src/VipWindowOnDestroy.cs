/*
 * When this object is destroyed in the car shop scene, the VIP window gets a chance to show.
 */
using UnityEngine;

public class VipWindowOnDestroy : MonoBehaviour {
    private void OnDestroy() {
        if (Constants.Scenes.IsInCarShop())
            VipWindowController.TryToShow();
    }
}
