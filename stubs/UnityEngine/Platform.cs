// Stand-in for Unity's platform statics: Application, Debug, Screen, Input, PlayerPrefs, SystemInfo, Android bridge, attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }
	public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5, Landscape = 3 }

	[AttributeUsage(AttributeTargets.Class)] public sealed partial class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed partial class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed partial class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } public AddComponentMenu(string menuName, int order) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed partial class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)] public sealed partial class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
	[AttributeUsage(AttributeTargets.Field)] public partial class PropertyAttribute : Attribute { }
	public sealed partial class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
	public partial class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
	public partial class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
	public partial class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	public partial class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }

	public static partial class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		static string s_DataPath;
		/// <summary>
		/// Fixed at true in this stub, whereas Unity reports false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying => true;
		// the program's data folder: env UNITY_DATA_PATH, else ./PlayerData
		public static string persistentDataPath
		{
			get
			{
				if (s_DataPath == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
					s_DataPath = Path.GetFullPath(string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData") : env);
				}
				Directory.CreateDirectory(s_DataPath);
				return s_DataPath;
			}
			// Unity's persistentDataPath has no setter; here setting it also drops the PlayerPrefs
			// cache so the next read comes from the new folder.
			set { s_DataPath = value; PlayerPrefs.Reload(); }
		}
		public static string dataPath => Path.GetDirectoryName(Resources.RootPath) ?? Directory.GetCurrentDirectory();
		public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
		/// <summary>
		/// Only raises the loop's quit flag; Unity closes the running player instead.
		/// </summary>
		public static void Quit() { EngineLoop.IsQuitting = true; }
		internal static void Raise(string condition, string stackTrace, LogType type)
		{
			try { logMessageReceived?.Invoke(condition, stackTrace, type); }
			catch (Exception e) { if (EngineLoop.LogToConsole) Console.WriteLine("[Exception] in log handler: " + e); }
		}
		internal static void ResetStatics() { logMessageReceived = null; PlayerPrefs.Reload(); }
	}

	public static partial class Debug
	{
		static void Write(LogType type, string text, string stack)
		{
			if (EngineLoop.LogToConsole)
			{
				string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "[Warning] " : "[" + type + "] ";
				Console.WriteLine(prefix + text + (type == LogType.Exception ? "\n" + stack : ""));
			}
			// like Unity, logMessageReceived runs on the main (loop) thread
			if (EngineLoop.OnLoopThread) Application.Raise(text, stack ?? "", type);
			else EngineLoop.Post(() => Application.Raise(text, stack ?? "", type));
		}
		public static void Log(object message) => Write(LogType.Log, message?.ToString() ?? "Null", null);
		public static void LogWarning(object message) => Write(LogType.Warning, message?.ToString() ?? "Null", null);
		public static void LogError(object message) => Write(LogType.Error, message?.ToString() ?? "Null", null);
		public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace ?? "");
	}

	public static partial class Screen
	{
		/// <summary>
		/// Settable here with fixed defaults of 1280 by 720, whereas Unity's Screen.width and
		/// height are read-only and give the actual window size.
		/// </summary>
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
	}

	public static partial class SystemInfo
	{
		/// <summary>
		/// Fixed at false in this stub, unlike Unity, which reports whether the device has a
		/// gyroscope.
		/// </summary>
		public static bool supportsGyroscope => false;
	}

	// stores every key in <persistentDataPath>/PlayerPrefs.json, written at each change
	public static partial class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_Values;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_Values == null)
				{
					try { s_Values = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) : null; }
					catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable file, starting empty: " + e.Message); }
					s_Values ??= new Dictionary<string, JsonElement>();
				}
				return s_Values;
			}
		}
		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity keeps changes in memory until
		/// Save or quit.
		/// </summary>
		static void Set(string key, object v) { Values[key] = JsonSerializer.SerializeToElement(v); Save(); }
		public static void SetInt(string key, int value) => Set(key, value);
		public static void SetFloat(string key, float value) => Set(key, value);
		public static void SetString(string key, string value) => Set(key, value ?? "");
		public static int GetInt(string key) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : 0;
		public static float GetFloat(string key, float defaultValue) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetSingle() : defaultValue;
		public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		// forget the cache so the file is read again (data folder changed)
		internal static void Reload() => s_Values = null;
	}

	public partial class Gyroscope
	{
		public bool enabled { get; set; }
		/// <summary>
		/// Fixed at the identity rotation and unaffected by enabled, whereas Unity gives the
		/// device's measured attitude.
		/// </summary>
		public Quaternion attitude => Quaternion.identity;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public partial struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public float deltaTime { get; set; }
		public TouchPhase phase { get; set; }
	}

	// the host (Player/tests) sets touches and mouse before each Step
	public static partial class Input
	{
		static Touch[] s_Touches = new Touch[0];
		static readonly bool[] s_Mouse = new bool[3];
		static readonly Gyroscope s_Gyro = new Gyroscope();
		public static Vector3 mousePosition { get; set; }
		public static string inputString { get; set; } = "";
		public static Gyroscope gyro => s_Gyro;
		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } set { s_Touches = value ?? new Touch[0]; } }
		public static int touchCount => s_Touches.Length;
		public static bool GetMouseButton(int button) => s_Mouse[button];
		public static void SetMouseButton(int button, bool down) => s_Mouse[button] = down;
		internal static void ResetStatics()
		{
			s_Touches = new Touch[0]; Array.Clear(s_Mouse);
			mousePosition = Vector3.zero; inputString = "";
		}
	}

	// JNI bridge: there is no Java VM here; statics are plain objects and Call goes to the device stand-in (Extra/AndroidDevice.cs)
	public partial class AndroidJavaObject : IDisposable
	{
		/// <summary>
		/// Both className and args are ignored, and no Java object is created, unlike Unity.
		/// </summary>
		public AndroidJavaObject(string className, params object[] args) { }
		internal AndroidJavaObject() { }
		public void Call(string methodName, params object[] args) { Device(methodName, args); }
		public FieldType GetStatic<FieldType>(string fieldName) => typeof(FieldType) == typeof(AndroidJavaObject) ? (FieldType)(object)new AndroidJavaObject() : default;
		public void Dispose() { }
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { }
	}
}

namespace UnityEngine.UI
{
	internal static partial class UINamespace { }
}
