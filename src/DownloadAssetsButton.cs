/*
 * Button handler that starts downloading the asset URLs already collected by DownloadNewAssets.
 */
using UnityEngine;

public class DownloadAssetsButton : MonoBehaviour {
    void OnClick()
    {
        DownloadNewAssets.Download();
    }
}
