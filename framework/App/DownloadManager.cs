using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using hcore;
using UnityEngine;

/// <summary>
/// Downloads through HttpWWW.CreateWWWMethod, on the framework's hidden object: images into
/// textures, and other files into the local cache folder.
/// </summary>
public class DownloadManager : Singleton<DownloadManager>
{
    /// <summary>
    /// Downloads an image and passes the texture to callback, scaled down so neither side exceeds
    /// size (0: full size). A failed download is logged and callback is not called. name and cache
    /// are not used by this client.
    /// </summary>
    public void DownloadImage(string url, string name, int size, Action<Texture2D> callback, bool cache)
    {
        FrameworkRunner.Ensure().StartCoroutine(Download(url, (www) =>
        {
            Texture2D tex = www.texture as Texture2D;
            if (tex == null)
            {
                LogSystem<FrameworkLog>.Error("DownloadImage: not an image " + url);
                return;
            }
            if (size > 0)
            {
                tex = TextureUtil.RefixTexture(tex, size, size);
            }
            callback(tex);
        }));
    }

    /// <summary>Downloads url in the background into GenerateCacheFileName(url, false, extension).</summary>
    public void DownloadLocal(string url, string extension)
    {
        FrameworkRunner.Ensure().StartCoroutine(Download(url, (www) =>
        {
            string file = GenerateCacheFileName(url, false, extension);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, www.bytes);
        }));
    }

    /// <summary>
    /// The cache file of url: the MD5 of the url, then the url's own extension when suffix is set,
    /// otherwise the given extension.
    /// </summary>
    public string GenerateCacheFileName(string url, bool suffix, string extension)
    {
        StringBuilder name = new StringBuilder();
        foreach (byte b in MD5.HashData(Encoding.UTF8.GetBytes(url)))
        {
            name.Append(b.ToString("x2"));
        }
        name.Append(suffix ? Path.GetExtension(new Uri(url).AbsolutePath) : extension);
        return Path.Combine(Application.persistentDataPath, "DownloadCache", name.ToString());
    }

    static IEnumerator Download(string url, Action<HttpWWW> done)
    {
        HttpWWW www = HttpWWW.CreateWWWMethod(url);
        while (!www.isDone)
        {
            yield return null;
        }
        if (!string.IsNullOrEmpty(www.error))
        {
            LogSystem<FrameworkLog>.Error("download " + url + " failed: " + www.error);
            yield break;
        }
        done(www);
    }
}
