using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Hands on each bundle through the engine's cache, which downloads it once per url and version and
/// keeps it for later sessions; a failed download gives null.
/// The downloads run as coroutines on an object of its own.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
    private static AssetBundleManager runner;

    public static void Load(string url, Action<AssetBundle> callback, int version)
    {
        if (runner == null)
        {
            var go = new GameObject("AssetBundleManager");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<AssetBundleManager>();
        }
        runner.StartCoroutine(Download(url, version, callback));
    }

    private static IEnumerator Download(string url, int version, Action<AssetBundle> callback)
    {
        var www = WWW.LoadFromCacheOrDownload(url, version);
        yield return www;
        callback(www.assetBundle);
    }
}
