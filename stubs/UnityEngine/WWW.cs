// Stands in for the Unity engine (UnityEngine): WWW, real HTTP requests through System.Net.Http, and local file:// reads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly string m_Url;
		readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		volatile bool m_IsDone;
		string m_Error;
		byte[] m_Bytes = new byte[0];
		AssetBundle m_AssetBundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		// With data, a POST of that body and those headers; without, a GET.
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			if (url.StartsWith("file://") || url.StartsWith("jar:file://"))
			{
				string path = url.Substring(url.IndexOf("file://") + "file://".Length);
				if (File.Exists(path))
				{
					m_Bytes = File.ReadAllBytes(path);
				}
				else
				{
					m_Error = "Couldn't open file " + path;
				}
				m_IsDone = true;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> header in headers)
					{
						if (!header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase) && !request.Headers.TryAddWithoutValidation(header.Key, header.Value))
						{
							request.Content.Headers.Remove(header.Key);
							request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
						}
					}
				}
			}
			Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, m_Cancel.Token))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception exception)
			{
				m_Error = exception.Message;
			}
			m_IsDone = true;
		}

		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			// The version is ignored and nothing is cached, so each call downloads again. Unity
			// keeps the download in its cache under that version.
			return new WWW(url);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Unity reports fractional download progress; here it is only 0 until the request finishes
		/// and 1 after.
		/// </summary>
		public float progress { get { return m_IsDone ? 1f : 0f; } }
		public string error { get { return m_IsDone ? m_Error : null; } }
		public byte[] bytes { get { return m_IsDone ? m_Bytes : new byte[0]; } }
		public string text { get { return Decode(bytes); } }

		// Nothing is drawn, so a texture is blank; it takes its size from a PNG's header.
		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D { m_Png = bytes };
				if (bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
				{
					texture.m_Width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
					texture.m_Height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
				}
				return texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_AssetBundle == null && m_IsDone && m_Error == null)
				{
					try
					{
						m_AssetBundle = new AssetBundle(m_Bytes) { name = Path.GetFileName(m_Url) };
					}
					catch (InvalidDataException)
					{
						Debug.LogError("The asset bundle '" + m_Url + "' can't be loaded because it is not a valid bundle.");
					}
				}
				return m_AssetBundle;
			}
		}

		public void Dispose()
		{
			m_Cancel.Cancel();
		}

		// UTF-8, without a byte-order mark.
		internal static string Decode(byte[] bytes)
		{
			string text = Encoding.UTF8.GetString(bytes);
			return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
		}
	}
}
