// Stand-in for Unity's asset types: Material, Shader, Texture/Texture2D (pixels via StbImageSharp), AudioClip, TextAsset, AssetBundle.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum AudioType { UNKNOWN = 0, MPEG = 13, OGGVORBIS = 14, WAV = 20 }

	public partial class Shader : Object
	{
		/// <summary>
		/// This always returns a new Shader with the given name, even when no such shader exists;
		/// Unity returns null in that case.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
	}

	public partial class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, object> m_Props = new System.Collections.Generic.Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader?.name ?? ""; }
		public Shader shader { get; set; }
		public int renderQueue { get; set; } = 2000;
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetTexture(string name, Texture value) => m_Props[name] = value;
		public Texture GetTexture(string name) => m_Props.TryGetValue(name, out object v) ? v as Texture : null;
		public void SetTextureOffset(string name, Vector2 value) => m_Props[name + "_Offset"] = value;
	}

	public partial class Texture : Object
	{
		internal int m_Width, m_Height;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
	}

	public partial class Texture2D : Texture
	{
		Color32[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height, format, mipChain, false) { }
		/// <summary>
		/// The mipChain and linear arguments are ignored, so no mip levels or color-space setting
		/// are kept; Unity uses them to allocate mips and to choose linear or sRGB sampling.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain, bool linear)
		{
			m_Width = width; m_Height = height; this.format = format; name = "";
			m_Pixels = new Color32[Math.Max(0, width * height)];
		}
		public TextureFormat format { get; private set; }

		// rows bottom-up like Unity
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
		{
			var r = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++)
					r[j * blockWidth + i] = m_Pixels[Mathf.Clamp(y + j, 0, m_Height - 1) * m_Width + Mathf.Clamp(x + i, 0, m_Width - 1)];
			return r;
		}
		public void SetPixels(Color[] colors)
		{
			for (int i = 0; i < m_Pixels.Length && i < colors.Length; i++) m_Pixels[i] = colors[i];
		}
		/// <summary>
		/// This does nothing, because GetPixels and the encoders read m_Pixels directly; in Unity,
		/// Apply is what uploads pixel changes to the GPU.
		/// </summary>
		public void Apply() { }
		/// <summary>
		/// Pixels and format stay unchanged, whereas Unity compresses the texture and switches it
		/// to a compressed format.
		/// </summary>
		public void Compress(bool highQuality) { }

		public bool LoadImage(byte[] data)
		{
			StbImageSharp.ImageResult img;
			try { img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			// The format is always RGBA32, whatever the file type; Unity loads JPG data as RGB24.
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
		public byte[] EncodeToJPG()
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownRgba(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms, 75);
			return ms.ToArray();
		}
		public byte[] EncodeToPNG()
		{
			using var ms = new MemoryStream();
			new StbImageWriteSharp.ImageWriter().WritePng(TopDownRgba(), m_Width, m_Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, ms);
			return ms.ToArray();
		}
	}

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
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
			=> new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, m_Data = new float[lengthSamples * channels] };
		public bool SetData(float[] data, int offsetSamples)
		{
			if (m_Data == null) return false;
			Array.Copy(data, 0, m_Data, offsetSamples * channels, Math.Min(data.Length, m_Data.Length - offsetSamples * channels));
			return true;
		}

		// length from a RIFF/WAVE header or MPEG frames (Extra/MediaAudio.cs), 0 for anything else
		internal static AudioClip FromFile(byte[] data, string name)
		{
			var clip = new AudioClip { name = name };
			if (data == null || data.Length < 44 || Encoding.ASCII.GetString(data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(data, 8, 4) != "WAVE") return FromMpeg(data, clip);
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
		public Object[] LoadAllAssets() => new Object[0];
	}
}
