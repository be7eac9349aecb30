/*
 * Adapts a UnityWebRequest that has an in-memory download buffer to HttpWWW. The request is sent
 * in the constructor, and callers poll isDone before they read bytes, text or texture.
 */
using UnityEngine;
using UnityEngine.Networking;

public class UnityWebRequestWWW : HttpWWW
{
	private UnityWebRequest _webRequest;

	public override bool isDone
	{
		get
		{
			return _webRequest.isDone;
		}
	}

	public override byte[] bytes
	{
		get
		{
			return _webRequest.downloadHandler.data;
		}
	}

	public override string error
	{
		get
		{
			return _webRequest.error;
		}
	}

	public override string url
	{
		get
		{
			return _webRequest.url;
		}
	}

	public override string text
	{
		get
		{
			return _webRequest.downloadHandler.text;
		}
	}

	/// <summary>
	/// Each read decodes a new Texture2D, and only power-of-two sizes are compressed; bytes that are
	/// no image give null.
	/// </summary>
	public override Texture texture
	{
		get
		{
			if (bytes == null)
			{
				return null;
			}
			// The 2x2 size is only a placeholder; LoadImage resizes the texture to the image's own
			// size.
			Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGBA32, false, false);
			if (!texture2D.LoadImage(bytes))
			{
				Object.Destroy(texture2D);
				return null;
			}
			if (Mathf.IsPowerOfTwo(texture2D.width) && Mathf.IsPowerOfTwo(texture2D.height))
			{
				texture2D.Compress(highQuality: true);
			}
			return texture2D;
		}
	}

	public UnityWebRequestWWW(string url)
	{
		Debug.Log("www:" + url);
		_webRequest = new UnityWebRequest(url);
		// DownloadHandlerBuffer keeps the response body in memory, where bytes and text read it.
		_webRequest.downloadHandler = new DownloadHandlerBuffer();
		_webRequest.SendWebRequest();
	}

	public override void LoadImageIntoTexture(Texture2D tex)
	{
		// Decodes the downloaded bytes into the caller's texture. Unlike texture, it applies no
		// compression.
		tex.LoadImage(bytes);
	}
}
