// Stand-in for the device's Android activity (UnityPlayer.currentActivity): HideSplash, CopyTextToClipboard, and ChooseFile,
// whose picker stays open until the person at the device names a file or cancels; the answer comes back through UnitySendMessage.
using System;
using System.Text.Json;

namespace UnityEngine
{
	public static class AndroidDevice
	{
		// the object the activity answers (the boot scene's NativeBridge)
		public const string ReceiverObject = "NativeBridge";
		static long s_ChooseId;

		public static bool SplashShown { get; private set; } = true;
		public static string Clipboard { get; private set; } = "";
		// the kind of file asked for ("image", "video", "audio") while the picker is open, else null
		public static string ChooserType { get; private set; }

		internal static void Call(string method, object[] args)
		{
			switch (method)
			{
				case "HideSplash": SplashShown = false; break;
				case "CopyTextToClipboard": Clipboard = (string)args[0]; break;
				case "ChooseFile": ChooserType = (string)args[0]; s_ChooseId = Convert.ToInt64(args[1]); break;
			}
		}

		/// <summary>Picks a file in the open picker, or cancels it when path is null; false when no picker is open.</summary>
		public static bool Choose(string path)
		{
			if (ChooserType == null) return false;
			ChooserType = null;
			string reply = "{\"reqID\":" + s_ChooseId + ",\"errno\":" + (path == null ? 1 : 0) + ",\"path\":" + JsonSerializer.Serialize(path ?? "") + "}";
			UnitySendMessage(ReceiverObject, "OnChooseFile", reply);
			return true;
		}

		// like UnityPlayer.UnitySendMessage: the message reaches the object on the loop thread at the next frame
		static void UnitySendMessage(string objectName, string method, string message)
		{
			EngineLoop.Post(() =>
			{
				GameObject go = GameObject.Find(objectName);
				if (go == null) Debug.LogError("UnitySendMessage: no object " + objectName);
				else go.SendMessage(method, message);
			});
		}
	}

	public partial class AndroidJavaObject
	{
		partial void Device(string methodName, object[] args);
		partial void Device(string methodName, object[] args) => AndroidDevice.Call(methodName, args);
	}
}
