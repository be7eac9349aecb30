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
		internal static void Send(string method, string url, byte[] body, Action<long, byte[], string> done)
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
							req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
						}
						using HttpResponseMessage resp = await s_Client.SendAsync(req);
						status = (long)resp.StatusCode;
						data = await resp.Content.ReadAsByteArrayAsync();
						if (status >= 400) error = $"HTTP/1.1 {status} {resp.ReasonPhrase}";
					}
				}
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
			Http.Send(postData == null ? "GET" : "POST", url, postData, (status, data, err) =>
			{
				m_Bytes = data; error = err; isDone = true;
			});
		}
		public string url { get; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public byte[] bytes => m_Bytes;
		public string text => Http.Text(m_Bytes);
		public override bool keepWaiting => !isDone;
		public void LoadImageIntoTexture(Texture2D texture) => texture.LoadImage(m_Bytes);
		public AudioClip GetAudioClip() => GetAudioClip(true, false, AudioType.UNKNOWN);
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
			=> isDone && error == null ? AudioClip.FromFile(m_Bytes, Path.GetFileNameWithoutExtension(url.Split('?')[0])) : null;
		public void Dispose() { }
	}
}

namespace UnityEngine.Networking
{
	public partial class UnityWebRequestAsyncOperation : AsyncOperation { }

	public partial class DownloadHandler : IDisposable
	{
		internal byte[] m_Data;
		public byte[] data => m_Data;
		public string text => Http.Text(m_Data);
		public void Dispose() { }
	}
	public sealed partial class DownloadHandlerBuffer : DownloadHandler { }

	public partial class UnityWebRequest : IDisposable
	{
		public UnityWebRequest(string url) { this.url = url; }
		public string url { get; set; }
		public DownloadHandler downloadHandler { get; set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }

		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			var op = new UnityWebRequestAsyncOperation();
			Http.Send("GET", url, null, (status, data, err) =>
			{
				error = err;
				if (downloadHandler != null) downloadHandler.m_Data = data;
				isDone = true;
				op.Complete();
			});
			return op;
		}
		/// <summary>
		/// Dispose does nothing in this stub, so a request that is still running goes on and its
		/// callback still sets error, isDone and the handler's data, whereas disposing a
		/// UnityWebRequest in Unity aborts it and releases its handlers.
		/// </summary>
		public void Dispose() { }
	}
}
