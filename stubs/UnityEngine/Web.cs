// Stand-in for WWW and UnityWebRequest: real HTTP through HttpClient (file:// read from disk); results land on the loop thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
	internal static class Http
	{
		static readonly HttpClient s_Client = new HttpClient();

		// done(status, body, error) is called inside EngineLoop.Step
		internal static void Send(string method, string url, byte[] body, string contentType, Dictionary<string, string> headers, int timeout, Action<long, byte[], string> done)
		{
			Task.Run(async () =>
			{
				long status = 0; byte[] data = null; string error = null;
				try
				{
					if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					{
						string path = Uri.UnescapeDataString(url.Substring(7));
						if (File.Exists(path)) data = File.ReadAllBytes(path);
						else error = "Cannot connect to destination host";
					}
					else
					{
						using var req = new HttpRequestMessage(new HttpMethod(method), url);
						if (body != null)
						{
							req.Content = new ByteArrayContent(body);
							req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
						}
						if (headers != null) foreach (var h in headers) if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
						using var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? TimeSpan.FromSeconds(timeout) : System.Threading.Timeout.InfiniteTimeSpan);
						using HttpResponseMessage resp = await s_Client.SendAsync(req, cts.Token);
						status = (long)resp.StatusCode;
						data = await resp.Content.ReadAsByteArrayAsync();
						if (status >= 400) error = $"HTTP/1.1 {status} {resp.ReasonPhrase}";
					}
				}
				catch (TaskCanceledException) { error = "Request timeout"; }
				catch (Exception e) { error = e is HttpRequestException ? "Cannot connect to destination host" : e.Message; }
				EngineLoop.Post(() => done(status, data ?? new byte[0], error));
			});
		}
		internal static string Text(byte[] b)
		{
			if (b == null) return "";
			int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
			return Encoding.UTF8.GetString(b, skip, b.Length - skip);
		}
	}

	public partial class WWW : CustomYieldInstruction, IDisposable
	{
		byte[] m_Bytes = new byte[0];
		public WWW(string url) : this(url, (byte[])null) { }
		public WWW(string url, byte[] postData)
		{
			this.url = url;
			Http.Send(postData == null ? "GET" : "POST", url, postData, null, null, 0, (status, data, err) =>
			{
				m_Bytes = data; error = err; isDone = true;
			});
		}
		public string url { get; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public float progress => isDone ? 1f : 0f;
		public byte[] bytes => m_Bytes;
		public string text => Http.Text(m_Bytes);
		public override bool keepWaiting => !isDone;
		public Texture2D texture { get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; } }
		public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(m_Bytes);
		public AudioClip GetAudioClip() => GetAudioClip(true, false, AudioType.UNKNOWN);
		public AudioClip GetAudioClip(bool threeD) => GetAudioClip(threeD, false, AudioType.UNKNOWN);
		public AudioClip GetAudioClip(bool threeD, bool stream) => GetAudioClip(threeD, stream, AudioType.UNKNOWN);
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
			=> isDone && error == null ? AudioClip.FromFile(m_Bytes, Path.GetFileNameWithoutExtension(url.Split('?')[0])) : null;
		public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
		public static string UnEscapeURL(string s) => WebUtility.UrlDecode(s);
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public partial class UnityWebRequestAsyncOperation : AsyncOperation
	{
		public UnityWebRequest webRequest { get; internal set; }
	}

	public partial class DownloadHandler : IDisposable
	{
		internal byte[] m_Data;
		public bool isDone { get; internal set; }
		public byte[] data => m_Data;
		public string text => Http.Text(m_Data);
		public void Dispose() { }
	}
	public sealed partial class DownloadHandlerBuffer : DownloadHandler { }

	public partial class UploadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data => m_Data;
		public string contentType { get; set; }
		public void Dispose() { }
	}
	public sealed partial class UploadHandlerRaw : UploadHandler
	{
		public UploadHandlerRaw(byte[] data) { m_Data = data; }
	}

	public partial class UnityWebRequest : IDisposable
	{
		public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST";
		readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		public UnityWebRequest() { }
		public UnityWebRequest(string url) { this.url = url; }
		public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
		public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
		{
			this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler;
		}
		public string url { get; set; }
		public string method { get; set; } = kHttpVerbGET;
		public int timeout { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public UploadHandler uploadHandler { get; set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public long responseCode { get; private set; }
		public bool isNetworkError { get; private set; }
		public bool isHttpError => responseCode >= 400;
		public float downloadProgress => isDone ? 1f : 0f;
		public void SetRequestHeader(string name, string value) => m_Headers[name] = value;
		public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, kHttpVerbGET, new DownloadHandlerBuffer(), null);

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation { webRequest = this };
			Http.Send(method, url, uploadHandler?.m_Data, uploadHandler?.contentType, m_Headers, timeout, (status, data, err) =>
			{
				responseCode = status; error = err; isNetworkError = err != null && status == 0;
				if (downloadHandler != null) { downloadHandler.m_Data = data; downloadHandler.isDone = true; }
				isDone = true;
				op.Complete();
			});
			return op;
		}
		public void Abort() { }
		public void Dispose() { }
	}
}
