/*
 * Lets the user pick an image, video or audio file through NativeBridge and, for images, can load
 * the picked file as a texture. A nonzero picker error shows notice #504. On success the path goes
 * to the caller or into a coroutine that runs on NativeBridge.instance. That coroutine shows a
 * rotating waiting box, loads the local URL through HttpWWW.CreateWWWMethod and polls each frame
 * until the load is done. It then hands the texture to the callback or shows #505, and hides the
 * box afterwards. On failure the caller's callback is never invoked.
 */
using System;
using System.Collections;
using UnityEngine;

public class UploadFileUtil
{
	public static void LoadPicture(Action<string> callback)
	{
		NativeBridge.ChooseFile("image", delegate(int error, string path)
		{
			if (error != 0)
			{
				Utils.PopUpNotice("#504");
			}
			else
			{
				callback(path);
			}
		});
	}

	public static void LoadPicture(Action<Texture> callback)
	{
		LoadPicture(delegate(string file)
		{
			// The coroutine runs on NativeBridge.instance because this class is not a
			// MonoBehaviour and cannot start coroutines itself.
			NativeBridge.instance.StartCoroutine(WaitLoadPicture(file, callback));
		});
	}

	/// <summary>
	/// Skips the picker and loads a file name the caller already has.
	/// </summary>
	public static void LoadPicture(string fileName, Action<Texture> callback)
	{
		NativeBridge.instance.StartCoroutine(WaitLoadPicture(fileName, callback));
	}

	private static IEnumerator WaitLoadPicture(string fileName, Action<Texture> callback)
	{
		EventManager.DispatchEvent(new E_ShowRotateWaitingBox(15, ""));
		HttpWWW www = HttpWWW.CreateWWWMethod(BasePlatform.instance.GetLocalUrl(fileName));
		hcore.LogSystem<GameLog>.Info(www.url);
		while (!www.isDone)
		{
			yield return null;
		}
		if (string.IsNullOrEmpty(www.error))
		{
			// Reading texture decodes a new texture each time, so it is read once and reused.
			Texture texture = www.texture;
			if (texture != null)
			{
				callback(texture);
			}
			else
			{
				// This path covers a load that reports no error but whose bytes do not decode as
				// an image.
				hcore.LogSystem<GameLog>.Error("load picture no error and texture is null");
				Utils.PopUpNotice("#505");
			}
		}
		else
		{
			hcore.LogSystem<GameLog>.Error("load picture error:" + www.error);
			Utils.PopUpNotice("#505");
		}
		EventManager.DispatchEvent(new E_HideRotateWaitingBox());
	}

	public static void LoadPicture(Action<Texture, byte[], string> callback)
	{
		LoadPicture(delegate(string file)
		{
			NativeBridge.instance.StartCoroutine(WaitLoadPicture(file, callback));
		});
	}

	/// <summary>
	/// This loader also passes the raw bytes and the file name; a load error or an undecoded image
	/// shows #505.
	/// </summary>
	private static IEnumerator WaitLoadPicture(string fileName, Action<Texture, byte[], string> callback)
	{
		EventManager.DispatchEvent(new E_ShowRotateWaitingBox(15, ""));
		HttpWWW www = HttpWWW.CreateWWWMethod(BasePlatform.instance.GetLocalUrl(fileName));
		Debug.Log(www.url);
		while (!www.isDone)
		{
			yield return null;
		}
		// texture is read only when error is empty, so a failed load never tries to decode.
		Texture texture = string.IsNullOrEmpty(www.error) ? www.texture : null;
		if (texture != null)
		{
			callback(texture, www.bytes, fileName);
		}
		else
		{
			Utils.PopUpNotice("#505");
		}
		EventManager.DispatchEvent(new E_HideRotateWaitingBox());
	}

	/// <summary>
	/// Same picker flow as the path-only LoadPicture, with the kind "video"; only the path is
	/// returned and nothing is loaded.
	/// </summary>
	public static void LoadVideo(Action<string> callback)
	{
		NativeBridge.ChooseFile("video", delegate(int error, string path)
		{
			if (error != 0)
			{
				Utils.PopUpNotice("#504");
			}
			else
			{
				callback(path);
			}
		});
	}

	/// <summary>
	/// Same picker flow again, with the kind "audio".
	/// </summary>
	public static void LoadAudio(Action<string> callback)
	{
		NativeBridge.ChooseFile("audio", delegate(int error, string path)
		{
			if (error != 0)
			{
				Utils.PopUpNotice("#504");
			}
			else
			{
				callback(path);
			}
		});
	}
}
