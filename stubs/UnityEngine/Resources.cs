// Stand-in for UnityEngine.Resources and SceneManagement: loads assets from the Resources/ folder by path without extension.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static partial class Resources
	{
		static readonly string[] TextExt = { ".txt", ".bytes", ".json", ".xml", ".csv", ".html", ".htm", ".yaml", ".fnt" };
		static readonly string[] AudioExt = { ".wav", ".mp3", ".ogg", ".aif", ".aiff" };
		static readonly string[] ImageExt = { ".png", ".jpg", ".jpeg", ".tga", ".bmp", ".psd", ".gif" };
		static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
		static string s_Root;

		// the Resources folder: env UNITY_RESOURCES, else the first folder up from the program (then the current
		// directory) that has a Resources subfolder holding Table or UI
		public static string RootPath
		{
			get { return s_Root ??= FindRoot(); }
			set { s_Root = value; ClearCache(); }
		}
		static string FindRoot()
		{
			string env = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
			if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string r = Path.Combine(d.FullName, "Resources");
					if (Directory.Exists(Path.Combine(r, "Table")) || Directory.Exists(Path.Combine(r, "UI"))) return r;
				}
			return Path.Combine(Directory.GetCurrentDirectory(), "Resources");
		}
		internal static void ClearCache() => s_Cache.Clear();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
		public static Object Load(string path) => Load(path, typeof(Object));
		public static Object Load(string path, Type type)
		{
			if (string.IsNullOrEmpty(path)) return null;
			string full = Path.Combine(RootPath, path.Replace('\\', '/'));
			string dir = Path.GetDirectoryName(full), baseName = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			string[] files = Directory.GetFiles(dir).Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), baseName, StringComparison.OrdinalIgnoreCase)).ToArray();
			foreach (string f in Prefer(files, type))
			{
				Object o = FromFile(f, type);
				if (o != null) return o;
			}
			return null;
		}

		static IEnumerable<string> Prefer(string[] files, Type type)
		{
			string[] ext = typeof(GameObject) == type || typeof(Component).IsAssignableFrom(type) ? new[] { ".prefab" }
				: typeof(TextAsset) == type ? TextExt
				: typeof(AudioClip) == type ? AudioExt
				: typeof(Texture).IsAssignableFrom(type) ? ImageExt : null;
			if (ext == null) return files;
			if (type == typeof(TextAsset) || ext[0] == ".prefab") return files.Where(f => ext.Contains(Path.GetExtension(f).ToLowerInvariant()));
			return files.OrderBy(f => ext.Contains(Path.GetExtension(f).ToLowerInvariant()) ? 0 : 1);
		}

		// placeholder art: a named object; images get their pixels, WAV files their length
		static Object FromFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant(), name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".meta") return null;
			if (type == typeof(Object) || type.IsAbstract)
				type = ext == ".prefab" ? typeof(GameObject) : TextExt.Contains(ext) ? typeof(TextAsset) : AudioExt.Contains(ext) ? typeof(AudioClip)
					: ImageExt.Contains(ext) ? typeof(Texture2D) : ext == ".mat" ? typeof(Material) : type;
			if (type.IsAbstract || type == typeof(Object)) return null;
			string key = file + "|" + (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) ? "GameObject" : type.FullName);
			if (!s_Cache.TryGetValue(key, out Object o) || !Object.Alive(o))
			{
				o = Create(file, ext, name, type);
				if (o == null) return null;
				s_Cache[key] = o;
			}
			if (typeof(Component).IsAssignableFrom(type)) return (o as GameObject)?.GetComponent(type);
			return type.IsInstanceOfType(o) ? o : null;
		}
		static Object Create(string file, string ext, string name, Type type)
		{
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				return ext == ".prefab" ? ViewLoader.Load(file, name) : null;
			if (type == typeof(TextAsset)) return new TextAsset(File.ReadAllBytes(file), name);
			if (type == typeof(AudioClip)) return AudioClip.FromFile(File.ReadAllBytes(file), name);
			if (type == typeof(Texture) || type == typeof(Texture2D))
			{
				var tex = new Texture2D(0, 0) { name = name };
				if (ImageExt.Contains(ext)) tex.LoadImage(File.ReadAllBytes(file));
				return tex;
			}
			// The .mat file is never read: every material is a new one on the Standard shader with
			// only the file's name, whereas Unity restores the saved shader and properties.
			if (type == typeof(Material)) return new Material(Shader.Find("Standard")) { name = name };
			if (type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				// Any other type with a parameterless constructor becomes a fresh instance that
				// carries only the file name, and the file's contents are not read, whereas Unity
				// gives the saved asset's data.
				var o = (Object)Activator.CreateInstance(type, true);
				o.name = name;
				return o;
			}
			return null;
		}
	}

}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	// scenes are placeholders: Resources/Scenes/<name or build index>.prefab, instantiated when it exists
	public static partial class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => LoadSceneAsync(sceneBuildIndex.ToString(), mode);
		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);

		// like Unity, the load happens at the next frame
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single)
		{
			var op = new AsyncOperation();
			EngineLoop.Post(() =>
			{
				// In Single mode the scene's root objects are destroyed even when no placeholder
				// prefab exists, whereas Unity logs an error for a scene it cannot load and
				// unloads nothing.
				if (mode == LoadSceneMode.Single)
				{
					foreach (GameObject go in GameObject.s_Live.ToArray())
						if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroy) Object.DestroyImmediate(go);
				}
				GameObject placeholder = Resources.Load<GameObject>("Scenes/" + name);
				if (placeholder != null) Object.Instantiate(placeholder).name = placeholder.name;
				op.Complete();
			});
			return op;
		}
	}
}
