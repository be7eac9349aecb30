using UnityEngine;

public class UnityHttpWWW : HttpWWW
{
	[InitOnLoad]
	private static void Init()
	{
		HttpWWW.CreateWWWMethod = delegate(string url)
		{
			// The prefix check is case-sensitive, so "FILE:" URLs go to UnityWebRequestWWW.
			if (url.StartsWith("file:"))
			{
				return new UnityHttpWWW(url);
			}
			return new UnityWebRequestWWW(url);
		};
	}

	private WWW _www;

	public override bool isDone
	{
		get
		{
			return _www.isDone;
		}
	}

	public override byte[] bytes
	{
		get
		{
			return _www.bytes;
		}
	}

	public override string error
	{
		get
		{
			return _www.error;
		}
	}

	public override string url
	{
		get
		{
			return _www.url;
		}
	}

	public override string text
	{
		get
		{
			return _www.text;
		}
	}

	/// <summary>
	/// Each read decodes the bytes into a new Texture2D; bytes that are no image give null.
	/// </summary>
	public override Texture texture
	{
		get
		{
			if (bytes == null)
			{
				return null;
			}
			// LoadImage replaces the 2x2 placeholder size with the decoded size. For example, a
			// 512x256 image is compressed but a 500x300 one is not.
			Texture2D texture2D = new Texture2D(2, 2, TextureFormat.RGBA32, false, false);
			if (!texture2D.LoadImage(bytes))
			{
				// Destroyed so that a failed decode leaves no unused texture object behind.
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

	public UnityHttpWWW(string url)
	{
		_www = new WWW(url);
	}

	public override void LoadImageIntoTexture(Texture2D tex)
	{
		_www.LoadImageIntoTexture(tex);
	}
}
