// Stand-in for the Unity engine (UnityEngine): assets. The registry the host's part fills (as a
// build packs prefabs), Resources, asset bundles (a bundle file holds as text the name of its main
// asset), AsyncOperation, and WWW reading file:// URLs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    internal static class AssetRegistry
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        internal static void Register(string path, Object asset) { assets[path] = asset; }

        internal static Object Find(string path) { return path != null && assets.TryGetValue(path, out Object asset) ? asset : null; }

        // Forgets the registered assets; also returns the shader table and QualitySettings to their start.
        internal static void ResetState()
        {
            assets.Clear();
            Shader.ResetState();
            QualitySettings.ResetState();
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return AssetRegistry.Find(path); }

        public static T Load<T>(string path) where T : Object { return AssetRegistry.Find(path) as T; }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object asset = AssetRegistry.Find(path);
            return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
        }

        // Nothing to free: the operation is done at once.
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    // Every operation of the stand-in completes at once.
    public class AsyncOperation : YieldInstruction, IEngineWait
    {
        internal AsyncOperation() { }

        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }

        bool IEngineWait.IsDone { get { return isDone; } }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        readonly Object[] loaded;

        internal AssetBundleRequest(Object[] loaded) { this.loaded = loaded; }

        public Object asset { get { return loaded.Length > 0 ? loaded[0] : null; } }
        public Object[] allAssets { get { return (Object[])loaded.Clone(); } }
    }

    public sealed class AssetBundle : Object
    {
        readonly Object main;
        bool unloaded;

        internal AssetBundle(Object main) { this.main = main; }

        public Object mainAsset { get { return unloaded ? null : main; } }

        public AssetBundleRequest LoadAllAssetsAsync()
        {
            return new AssetBundleRequest(mainAsset == null ? new Object[0] : new Object[] { main });
        }

        // The registered asset stays: later loads of the bundle hand it out again.
        public void Unload(bool unloadAllLoadedObjects) { unloaded = true; }
    }

    // A file:// URL is read at once; there is no network, so other URLs fail.
    public sealed class WWW : IDisposable, IEngineWait
    {
        readonly string wwwUrl;
        readonly string wwwError;
        byte[] data = new byte[0];
        AssetBundle bundle;
        bool bundleLoaded;

        public WWW(string url)
        {
            wwwUrl = url;
            if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else wwwError = "Couldn't open file " + path;
            }
            else
            {
                wwwError = "Cannot connect to destination host";
            }
        }

        public string url { get { return wwwUrl; } }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public string error { get { return wwwError; } }
        public byte[] bytes { get { return data; } }
        public string text { get { return Encoding.UTF8.GetString(data); } }

        // A new texture each time it is read.
        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(2, 2);
                result.LoadImage(data);
                return result;
            }
        }

        // The texture takes the image's size and pixels.
        public void LoadImageIntoTexture(Texture2D tex)
        {
            if (!tex.LoadImage(data)) Debug.LogError("LoadImageIntoTexture: the data is not a PNG or JPG image: " + wwwUrl);
        }

        // The bundle file's text names the registered asset that is its main asset.
        public AssetBundle assetBundle
        {
            get
            {
                if (!bundleLoaded)
                {
                    bundleLoaded = true;
                    string mainName = wwwError == null ? text.Trim() : string.Empty;
                    if (mainName.Length > 0) bundle = new AssetBundle(AssetRegistry.Find(mainName));
                }
                return bundle;
            }
        }

        public void Dispose() { data = new byte[0]; }

        bool IEngineWait.IsDone { get { return isDone; } }
    }
}
