// Stands in for the Unity engine: WWW and WWWForm, doing real HTTP over HttpClient (and file:// reads).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A download started at construction: GET, or POST when there are bytes or a form to send. Yield it in
	/// a coroutine (or poll isDone); then text/bytes hold the body and error is null, or error says what failed.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		// The server stand-in's HttpListener closes a kept-alive connection after 15 seconds idle: the pool lets an idle
		// connection go well before, so that no request is sent on a connection the server is closing.
		private static readonly HttpClient s_client = new HttpClient(new SocketsHttpHandler { PooledConnectionIdleTimeout = TimeSpan.FromSeconds(5) });

		private volatile bool m_isDone;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private Texture2D m_texture;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, null) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => Fetch(url, postData, headers ?? new Dictionary<string, string>()));
		}

		private string url { get; set; }

		public bool isDone { get { return m_isDone; } }

		public float progress { get { return m_isDone ? 1f : 0f; } }

		public string error { get { return m_isDone ? m_error : null; } }

		public byte[] bytes { get { return m_isDone ? m_bytes : new byte[0]; } }

		public string text { get { return m_isDone ? Encoding.UTF8.GetString(m_bytes) : string.Empty; } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
					m_texture.LoadImage(bytes);
				}
				return m_texture;
			}
		}

		/// <summary>Bundles are not written here: the bundle is blank, each asset in it loads blank.</summary>
		public AssetBundle assetBundle { get { return new AssetBundle { name = Path.GetFileNameWithoutExtension(url) }; } }

		public void Dispose() { }

		private async Task Fetch(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
				{
					string path = url.Substring(7);
					if (File.Exists(path)) m_bytes = await File.ReadAllBytesAsync(path);
					else m_error = "Couldn't open file " + path;
					return;
				}
				using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, url))
				{
					string contentType = null;
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
						else request.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
					}
					using (HttpResponseMessage response = await s_client.SendAsync(request))
					{
						m_bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode) m_error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
			finally
			{
				m_isDone = true;
			}
		}
	}

	/// <summary>Fields to POST, url-encoded.</summary>
	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

		internal byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					if (sb.Length > 0) sb.Append('&');
					sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
				}
				return Encoding.UTF8.GetBytes(sb.ToString());
			}
		}
	}
}
