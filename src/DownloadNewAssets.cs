/*
 * Checks the server for new asset bundles and downloads them in two user-driven steps. A click
 * runs CheckNewAssets, and Parse fills the static assetsList with full URLs not yet recorded in
 * PlayerPrefs, then opens either the download window or a no-updates window. Download, called
 * later, starts one GarageManager download per URL and keeps the loading overlay up until all of
 * them report back.
 */
using System;
using System.Collections.Generic;
using Facebook.MiniJSON;
using UnityEngine;
using ME;

public class DownloadNewAssets : MonoBehaviour {
    /// <summary>
    /// Shared between the check and Download: Parse fills it and Download empties it once the
    /// downloads are started.
    /// </summary>
    public static List<string> assetsList = new List<string>();

    static int count = 0;

    void OnClick()
    {
        CheckNewAssets();
    }

    public static void Download()
    {
        GUIWaiter.Instance.ShowLoading();
        count = 0;
        int downloadsCount = assetsList.Count;
        foreach (string url in assetsList)
        {
            GarageManager.Instance.DownloadAndAddNewItem(url, delegate
                {
                    // downloadsCount is taken before the list is cleared below, so with three URLs
                    // the overlay closes on the third completion.
                    if (++count == downloadsCount)
                    {
                        GUIWaiter.Instance.CloseLoading();
                    }
                });
        }
        assetsList.Clear ();
    }

    void CheckNewAssets()
    {
        GUIWaiter.Instance.ShowLoading();
        assetsList = new List<string>();

        GameServerClient.Assets((result) =>
            {
                GUIWaiter.Instance.CloseLoading();
                if (result.HasError)
                {
                    Windows.Show (Windows.WindowType.OkWindow);
                    return;
                }

                Parse(result.value);
            });
    }

    void Parse(string text)
    {
        try
        {
            var dict = Json.Deserialize(text) as Dictionary<string, object>;

            // A missing "update" key, a non-object reply or a null list all throw and end in the
            // catch, which shows the OK window.
            List<object> updates = dict["update"] as List<object>;

            foreach (var update in updates)
            {
                string updatePath = HTTPClient.ServerUrl + update;

                if (PlayerPrefs.HasKey(updatePath))
                    continue;

                assetsList.Add (updatePath);
            }
            

            if (assetsList.Count > 0)
            {
                Windows.Show (Windows.WindowType.DownloadAssets);
                
                return;
            }

            Windows.Show (Windows.WindowType.NoUpdatesAreAvailable);
        }
        catch (Exception e)
        {
            LBLog.LogWarning(e);
            Windows.Show (Windows.WindowType.OkWindow);
        }
    }
}
