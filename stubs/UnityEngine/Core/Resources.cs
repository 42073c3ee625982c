// Stand-in for Unity's Resources and AssetBundle, not Unity's own code: the assets are a table
// that the host fills with Resources.Add; nothing is read from disk.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>
        /// Host side: makes asset the one loaded from path. A GameObject given here leaves the scene
        /// with its children (no longer found, updated or sent messages); its root becomes active
        /// again quietly, so the host can build a prefab inactive and copies of it wake normally.
        /// </summary>
        public static void Add(string path, Object asset)
        {
            GameObject gameObject = asset as GameObject;
            if (gameObject != null) EngineLoop.MakeAsset(gameObject);
            assets[path] = asset;
        }

        /// <summary>The asset at path, or null when there is none.</summary>
        public static Object Load(string path)
        {
            Object asset;
            return assets.TryGetValue(path, out asset) && asset != null ? asset : null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = Load(path);
            return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        /// <summary>Nothing is held in memory apart from the table, so nothing is freed.</summary>
        public static void UnloadUnusedAssets() { }

        internal static void Clear() { assets.Clear(); }
    }

    public class AssetBundle : Object
    {
        /// <summary>No bundle is ever loaded here.</summary>
        public static void UnloadAllAssetBundles(bool unloadAllObjects) { }
    }
}
