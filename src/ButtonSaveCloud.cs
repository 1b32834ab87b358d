/*
 * A click starts DataModel's cloud sync.
 */
using UnityEngine;

public class ButtonSaveCloud : MonoBehaviour
{
    public void OnClick()
    {
        DataModel.SyncWithCloud();
    }
}
