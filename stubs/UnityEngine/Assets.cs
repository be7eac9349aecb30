// Stand-in for Unity's asset types: Material, Shader, Texture/Texture2D (pixels via StbImageSharp), AudioClip, TextAsset, Sprite, AssetBundle.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5, RGB565 = 7, DXT1 = 10, DXT5 = 12, BGRA32 = 14, ETC_RGB4 = 34, ETC2_RGBA8 = 47 }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }

	public partial class Shader : Object
	{
		public static Shader Find(string name) => new Shader { name = name };
		public int renderQueue { get; set; } = 2000;
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public partial class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> m_Props = new System.Collections.Generic.Dictionary<string, object>();
		int m_RenderQueue = -1;
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name; m_RenderQueue = source.m_RenderQueue;
			foreach (var p in source.m_Props) m_Props[p.Key] = p.Value;
		}
		internal Material() { }
		public Shader shader { get; set; }
		public int renderQueue { get { return m_RenderQueue >= 0 ? m_RenderQueue : shader?.renderQueue ?? 2000; } set { m_RenderQueue = value; } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public Vector2 mainTextureScale { get { return Get("_MainTex_ST", Vector2.one); } set { m_Props["_MainTex_ST"] = value; } }
		T Get<T>(string key, T def) => m_Props.TryGetValue(key, out object v) && v is T t ? t : def;
		public bool HasProperty(string name) => m_Props.ContainsKey(name) || name == "_MainTex" || name == "_Color";
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
		public Texture GetTexture(string name) => Get<Texture>(name, null);
		public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_Offset"] = value;
		public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
		public void SetTextureScale(string name, Vector2 value) => m_Props[name + "_ST"] = value;
		public void SetColor(string name, Color value) => m_Props[name] = value;
		public Color GetColor(string name) => Get(name, Color.white);
		public void SetFloat(string name, float value) => m_Props[name] = value;
		public float GetFloat(string name) => Get(name, 0f);
		public void SetInt(string name, int value) => m_Props[name] = (float)value;
		public void SetVector(string name, Vector4 value) => m_Props[name] = value;
		public Vector4 GetVector(string name) => Get(name, Vector4.zero);
		public void CopyPropertiesFromMaterial(Material mat) { foreach (var p in mat.m_Props) m_Props[p.Key] = p.Value; }
	}

	public partial class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; }
		public int anisoLevel { get; set; } = 1;
		public Vector2 texelSize => new Vector2(m_Width > 0 ? 1f / m_Width : 0, m_Height > 0 ? 1f / m_Height : 0);
	}

	public partial class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			m_Width = width; m_Height = height; this.format = format; name = "";
			m_Pixels = new Color32[Math.Max(0, width * height)];
		}
		public TextureFormat format { get; private set; }
		public int mipmapCount => 1;
		public static Texture2D whiteTexture { get { var t = new Texture2D(4, 4); t.SetPixels(FillColor(16, Color.white)); return t; } }
		public static Texture2D blackTexture { get { var t = new Texture2D(4, 4); t.SetPixels(FillColor(16, Color.black)); return t; } }
		static Color[] FillColor(int n, Color c) { var a = new Color[n]; for (int i = 0; i < n; i++) a[i] = c; return a; }

		// rows bottom-up like Unity
		public Color GetPixel(int x, int y) => m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
		public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < m_Width && y < m_Height) m_Pixels[y * m_Width + x] = c; }
		public Color[] GetPixels() => GetPixels(0, 0, m_Width, m_Height);
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = GetPixel(x + i, y + j);
			return r;
		}
		public Color32[] GetPixels32() => (Color32[])m_Pixels.Clone();
		public void SetPixels(Color[] colors) => SetPixels(0, 0, m_Width, m_Height, colors);
		public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
		{
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
		}
		public void SetPixels32(Color32[] colors) { if (colors.Length == m_Pixels.Length) m_Pixels = (Color32[])colors.Clone(); }
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable) { }
		public void Compress(bool highQuality) { }
		public bool Resize(int width, int height) { m_Width = width; m_Height = height; m_Pixels = new Color32[width * height]; return true; }

		public bool LoadImage(byte[] data) => LoadImage(data, false);
		public bool LoadImage(byte[] data, bool markNonReadable)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			m_Width = img.Width; m_Height = img.Height; format = TextureFormat.RGBA32;
			m_Pixels = new Color32[m_Width * m_Height];
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++)
				{
					int s = ((m_Height - 1 - y) * m_Width + x) * 4;
					m_Pixels[y * m_Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
				}
			return true;
		}
		byte[] TopDownRgba()
		{
			var d = new byte[m_Width * m_Height * 4];
			for (int y = 0; y < m_Height; y++)
				for (int x = 0; x < m_Width; x++)
				{
					Color32 c = m_Pixels[y * m_Width + x]; int o = ((m_Height - 1 - y) * m_Width + x) * 4;
					d[o] = c.r; d[o + 1] = c.g; d[o + 2] = c.b; d[o + 3] = c.a;
				}
			return d;
		}
		public byte[] EncodeToJPG() => EncodeToJPG(75);
		public byte[] EncodeToJPG(int quality)
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, quality);
			return ms.ToArray();
		}
		public byte[] EncodeToPNG()
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
	}

	public partial class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { m_Width = width; m_Height = height; }
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; internal set; }
		public Rect rect { get; internal set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name };
	}

	public partial class Font : Object { }
	public partial class Mesh : Object { }
	public partial class Avatar : Object { }

	public partial class TextAsset : Object
	{
		readonly byte[] m_Bytes;
		public TextAsset() : this("") { }
		public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }
		internal TextAsset(byte[] bytes, string name) { m_Bytes = bytes; this.name = name; }
		public byte[] bytes => m_Bytes;
		public string text
		{
			get
			{
				int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
			}
		}
		public override string ToString() => text;
	}

	// no sound output: a clip has a name, a length and (for Create/SetData) samples
	public partial class AudioClip : Object
	{
		float[] m_Data;
		public int samples { get; private set; }
		public int channels { get; private set; } = 1;
		public int frequency { get; private set; }
		public float length => frequency > 0 ? (float)samples / frequency : m_Length;
		internal float m_Length;
		public bool loadInBackground => false;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream) => Create(name, lengthSamples, channels, frequency, stream);
		public bool SetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) return false;
			Array.Copy(data, 0, m_Data, offsetSamples * channels, Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
			return true;
		}
		public bool GetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) return false;
			Array.Copy(m_Data, offsetSamples * channels, data, 0, Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
			return true;
		}
		public bool LoadAudioData() => true;

		// length from a RIFF/WAVE header, 0 for anything else
		internal static AudioClip FromFile(byte[] data, string name)
		{
			var clip = new AudioClip { name = name };
			if (data == null || data.Length < 44 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE") return clip;
			int pos = 12, byteRate = 0, dataSize = 0;
			while (pos + 8 <= data.Length)
			{
				string id = Encoding.ASCII.GetString(data, pos, 4); int size = BitConverter.ToInt32(data, pos + 4);
				if (id == "fmt " && pos + 20 <= data.Length)
				{
					clip.channels = BitConverter.ToInt16(data, pos + 10);
					clip.frequency = BitConverter.ToInt32(data, pos + 12);
					byteRate = BitConverter.ToInt32(data, pos + 16);
				}
				else if (id == "data") { dataSize = Math.Min(size, data.Length - pos - 8); break; }
				pos += 8 + size + (size & 1);
			}
			if (byteRate > 0 && clip.frequency > 0)
				clip.samples = (int)((long)dataSize * clip.frequency / byteRate);
			return clip;
		}
	}

	public partial class AssetBundle : Object
	{
		// bundles are a Unity build format; nothing here can read one
		public static AssetBundle LoadFromMemory(byte[] binary) { Debug.LogError("AssetBundle.LoadFromMemory: unsupported data"); return null; }
		public static AssetBundle LoadFromFile(string path) => LoadFromMemory(null);
		public Object[] LoadAllAssets() => new Object[0];
		public T LoadAsset<T>(string name) where T : Object => null;
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
