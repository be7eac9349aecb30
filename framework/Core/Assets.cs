using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Loads assets by Resources path. There are no asset bundles here, so both modes read Resources;
/// the callback gets the asset, or null when it is missing. In bundle mode it comes on the next
/// frame, as a bundle load is asynchronous.
/// </summary>
public class AssetLoader : Singleton<AssetLoader>
{
    public static bool loadFromAssetBundle = false;

    public void LoadAsset<T>(string path, Action<T> callback, bool cache) where T : UnityEngine.Object
    {
        Load(() => callback(Resources.Load<T>(path)));
    }

    public void LoadTexture(string path, Action<Texture> callback)
    {
        Load(() => callback(Resources.Load<Texture>(path)));
    }

    static void Load(Action load)
    {
        if (loadFromAssetBundle)
        {
            MainLogic.Instance.Post(load);
        }
        else
        {
            load();
        }
    }
}

namespace FrameWork.Event
{
    /// <summary>
    /// The local resource set. Only the local one exists here: remoteUrl is kept but nothing is
    /// fetched from it.
    /// </summary>
    public class StreamingAssetsManager : Singleton<StreamingAssetsManager>
    {
        public static string remoteUrl;

        /// <summary>
        /// Checks that the local resource folder with its tables is there, then calls done with null,
        /// or with the exception that says what is missing.
        /// </summary>
        public void BeginInitLocalOnly(Action<Exception> done)
        {
            string tables = Path.Combine(Resources.RootPath, "Table");
            done(Directory.Exists(tables) ? null : new DirectoryNotFoundException("local resources not found: " + tables));
        }
    }
}
