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
		private static readonly HttpClient s_client = new HttpClient();

		private volatile bool m_isDone;
		private byte[] m_bytes = new byte[0];
		private string m_error;
		private Dictionary<string, string> m_responseHeaders = new Dictionary<string, string>();
		private Texture2D m_texture;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, MergeHeaders(form.headers, null)) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Task.Run(() => Fetch(url, postData, headers ?? new Dictionary<string, string>()));
		}

		public string url { get; private set; }

		public bool isDone { get { return m_isDone; } }

		public float progress { get { return m_isDone ? 1f : 0f; } }

		public float uploadProgress { get { return m_isDone ? 1f : 0f; } }

		public string error { get { return m_isDone ? m_error : null; } }

		public byte[] bytes { get { return m_isDone ? m_bytes : new byte[0]; } }

		public string text { get { return m_isDone ? Encoding.UTF8.GetString(m_bytes) : string.Empty; } }

		public Dictionary<string, string> responseHeaders { get { return m_isDone ? m_responseHeaders : new Dictionary<string, string>(); } }

		public Texture2D texture
		{
			get
			{
				if (m_texture == null)
				{
					m_texture = new Texture2D(2, 2);
					m_texture.LoadImage(bytes);
				}
				return m_texture;
			}
		}

		/// <summary>Bundles are not written here: the bundle is blank, each asset in it loads blank.</summary>
		public AssetBundle assetBundle { get { return new AssetBundle { name = Path.GetFileNameWithoutExtension(url) }; } }

		public void Dispose() { }

		public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }

		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s.Replace('+', ' ')); }

		private static Dictionary<string, string> MergeHeaders(Dictionary<string, string> a, Dictionary<string, string> b)
		{
			Dictionary<string, string> all = new Dictionary<string, string>(a);
			if (b != null)
				foreach (KeyValuePair<string, string> h in b)
					all[h.Key] = h.Value;
			return all;
		}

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
						Dictionary<string, string> rh = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						rh["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
						m_responseHeaders = rh;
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

	/// <summary>Fields to POST: url-encoded, or multipart when binary data is added.</summary>
	public sealed class WWWForm
	{
		private readonly List<KeyValuePair<string, string>> m_fields = new List<KeyValuePair<string, string>>();
		private readonly List<Tuple<string, byte[], string, string>> m_files = new List<Tuple<string, byte[], string, string>>();
		private readonly string m_boundary = "----WWWForm" + Guid.NewGuid().ToString("N");

		public void AddField(string fieldName, string value) { m_fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty)); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, fieldName + ".dat", "application/octet-stream"); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, "application/octet-stream"); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_files.Add(Tuple.Create(fieldName, contents, fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream"));
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = m_files.Count > 0 ? "multipart/form-data; boundary=\"" + m_boundary + "\"" : "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (m_files.Count == 0)
				{
					StringBuilder sb = new StringBuilder();
					foreach (KeyValuePair<string, string> f in m_fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				MemoryStream ms = new MemoryStream();
				void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				foreach (KeyValuePair<string, string> f in m_fields)
				{
					Write("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
					Write(f.Value + "\r\n");
				}
				foreach (Tuple<string, byte[], string, string> f in m_files)
				{
					Write("--" + m_boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Item1 + "\"; filename=\"" + f.Item3 + "\"\r\nContent-Type: " + f.Item4 + "\r\n\r\n");
					ms.Write(f.Item2, 0, f.Item2.Length);
					Write("\r\n");
				}
				Write("--" + m_boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}
}
