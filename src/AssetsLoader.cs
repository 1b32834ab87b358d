/*
 * Loads garage items by id, first from Resources and then, if that finds nothing, from an asset
 * bundle whose URL is stored in PlayerPrefs under the id. The public Load and LoadObj methods
 * build the path "Garage/<directory>/<fileName>". The directory is the first BuyableItemType name
 * that the id starts with. They then hand off to LoadComponent or LoadObject. Those try
 * Resources.Load and fall back to LoadFromFile or LoadObjFromFile. Results always arrive through
 * the callback, on both the immediate and the bundle path.
 */
using System;
using UnityEngine;
using System.Linq;

public class AssetsLoader
{	
	public static void Unload()
	{
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	/// <summary>
	/// Uses the id as both the file name and the bundle asset name.
	/// </summary>
	public static void Load<T>(string id, Action<T> callback) where T : Component
	{
		Load(id, id, callback);
	}

	public static void Load<T>(string id, string fileName, Action<T> callback) where T : Component
	{
		var path = GetItemDirectory(id);
		var file = GetFileName(fileName, path);

		LoadComponent(id, file, callback, fileName);
	}

	public static void LoadObj<T>(string id, string fileName, Action<T> callback) where T : UnityEngine.Object
	{
		var path = GetItemDirectory(id);
		var file = GetFileName(fileName, path);

		LoadObject(id, file, callback, fileName);
	}
	
	/// <summary>
	/// fileName here is the full Resources path, while bundleName is the bare name looked up inside
	/// the asset bundle.
	/// </summary>
	private static void LoadComponent<T>(string id, string fileName, Action<T> callback, string bundleName = null) where T : Component
	{
		var component = LoadFromResource<T>(fileName);
		if (component == null)
		{
			LoadFromFile(id, string.IsNullOrEmpty(bundleName) ? id : bundleName, callback);
		}
		else
		{
			callback.CallCallback(component);
		}
	}

	private static void LoadObject<T>(string id, string fileName, Action<T> callback, string bundleName = null) where T : UnityEngine.Object
	{
		var asset = LoadFromResource<T>(fileName);
		if (asset == null)
		{
			LoadObjFromFile(id, string.IsNullOrEmpty(bundleName) ? id : bundleName, callback);
		}
		else
		{
			callback.CallCallback(asset);
		}
	}
	
	private static T LoadFromResource<T>(string fileName) where T : UnityEngine.Object
	{
		return Resources.Load<T>(fileName);
	}

	private static void LoadObjFromFile<T>(string id, string bundleName, Action<T> callback) where T : UnityEngine.Object
	{
		// An empty or missing entry means no downloadable copy exists, so the callback gets null.
		var url = PlayerPrefs.GetString(id);
		
		if (string.IsNullOrEmpty(url))
		{
			callback.CallCallback(null);
			return;
		}
		
		AssetBundleManager.Load(url, bundle =>
		{
			// A cast to T that fails gives null, which is passed on as-is.
			var obj = bundle.Load(bundleName) as T;
			callback.CallCallback(obj);
		}, 1);
	}
	
	private static void LoadFromFile<T>(string id, string bundleName, Action<T> callback) where T : Component
	{
		var url = PlayerPrefs.GetString(id);

		if (string.IsNullOrEmpty(url))
		{
			callback.CallCallback(null);
			return;
		}

		AssetBundleManager.Load(url, bundle =>
		{
			// The bundle asset is treated as a prefab, and the caller receives its T component,
			// not the GameObject.
			var prefab = bundle.Load(bundleName) as GameObject;
			callback.CallCallback(prefab.GetComponent<T>());
		}, 1);
	}

	public static string GetIdFromUrl(string url)
	{
		// Takes the text between the first underscore and the next dot, e.g. "cars_red.unity3d"
		// gives "red". With no underscore, the scan starts at index 0. With no dot after it,
		// Substring throws.
		var afterUnderscore = url.Substring(url.IndexOf("_", StringComparison.Ordinal) + 1);
		return afterUnderscore.Substring(0, afterUnderscore.IndexOf('.'));
	}
	
	public static string GetFileName(string id, string directory)
	{
		return "Garage/" + directory + "/" + id;
	}

	public static string GetItemDirectory(string id)
	{
		var types = Enum.GetNames(typeof (BuyableItemType));
		// Returns null when no type name prefixes the id, which makes the path "Garage//<id>".
		return types.FirstOrDefault(id.StartsWith);
	}
}
