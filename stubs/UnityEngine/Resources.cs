// Stand-in for the engine's Resources and AssetBundle: assets the host registers by path or name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path)
        {
            return Engine.resources.TryGetValue(path, out Object asset) ? asset : null;
        }

        public static Object Load(string path, Type type)
        {
            Object asset = Load(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type);
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation();
        }
    }

    public class AssetBundle : Object
    {
        readonly List<Object> assets;

        public AssetBundle(params Object[] assets)
        {
            this.assets = new List<Object>(assets);
        }

        public Object Load(string name)
        {
            // A name missing from the bundle falls back to Resources here, while a Unity bundle
            // gives null.
            return assets.Find(a => a.name == name) ?? Resources.Load(name);
        }
    }
}
