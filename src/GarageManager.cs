using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Finds the shop's items: those shipped under Resources "Garage/&lt;type&gt;/" (listed in items) and
/// those downloaded later, whose ids are kept in PlayerPrefs.
/// </summary>
public class GarageManager : MonoBehaviour
{
    private const string DownloadedKey = "downloadedItems";

    public static GarageManager Instance { get; private set; }

    public List<string> items = new List<string>();

    void Awake()
    {
        Instance = this;
    }

    private static List<string> Downloaded
    {
        get { return PlayerPrefs.GetString(DownloadedKey).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).ToList(); }
    }

    public void GetCar(string carId, Action<CarBuyableItemView> callback)
    {
        AssetsLoader.Load(carId, callback);
    }

    public void GetCarLOD(string carId, Action<GameObject> callback)
    {
        AssetsLoader.LoadObj(carId, carId + "LOD", callback);
    }

    /// <summary>
    /// Calls back once every item of the type is loaded, with those the car can use, in list order.
    /// </summary>
    public void GetItems(CarBuyableItem car, BuyableItemType type, Action<List<BuyableItemView>> callback)
    {
        var ids = items.Concat(Downloaded).Where(id => AssetsLoader.GetItemDirectory(id) == type.ToString()).ToList();
        var views = new BuyableItemView[ids.Count];
        int left = ids.Count;
        if (left == 0)
        {
            callback(new List<BuyableItemView>());
            return;
        }
        for (int i = 0; i < ids.Count; i++)
        {
            int index = i;
            AssetsLoader.Load<BuyableItemView>(ids[i], view =>
            {
                views[index] = view;
                if (--left == 0)
                    callback(views.Where(v => v != null && v.BuyableItem.CanBeUsed(car.id)).ToList());
            });
        }
    }

    /// <summary>
    /// Records a downloaded bundle under its item id, so AssetsLoader finds it and DownloadNewAssets
    /// skips its url. A failed download records nothing.
    /// </summary>
    public void DownloadAndAddNewItem(string url, Action onDone)
    {
        AssetBundleManager.Load(url, bundle =>
        {
            if (bundle != null)
            {
                string id = AssetsLoader.GetIdFromUrl(url);
                PlayerPrefs.SetString(id, url);
                PlayerPrefs.SetString(url, id);
                var downloaded = Downloaded;
                if (!downloaded.Contains(id))
                {
                    downloaded.Add(id);
                    PlayerPrefs.SetString(DownloadedKey, string.Join(";", downloaded));
                }
            }
            onDone();
        }, 1);
    }
}
