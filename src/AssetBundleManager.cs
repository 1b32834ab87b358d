using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Downloads each bundle once per url and version and hands it on; a failed download gives null.
/// The downloads run as coroutines on an object of its own.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
    private static AssetBundleManager runner;

    public static void Load(string url, Action<AssetBundle> callback, int version)
    {
        string key = url + "#" + version;
        AssetBundle bundle;
        if (bundles.TryGetValue(key, out bundle))
        {
            callback(bundle);
            return;
        }
        if (runner == null)
        {
            var go = new GameObject("AssetBundleManager");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AssetBundleManager>();
        }
        runner.StartCoroutine(Download(url, key, callback));
    }

    private static IEnumerator Download(string url, string key, Action<AssetBundle> callback)
    {
        var www = new WWW(url);
        yield return www;
        AssetBundle bundle = null;
        if (string.IsNullOrEmpty(www.error))
        {
            bundle = www.assetBundle;
            bundles[key] = bundle;
        }
        callback(bundle);
    }
}
