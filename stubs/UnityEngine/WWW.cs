// Stands in for Unity's engine API (UnityEngine.WWW, WWWForm, AssetBundle, Caching): real HTTP, done at once in the
// constructor (15 s time-out) so that isDone is true straight away and a run repeats. Every request goes to the
// server named by the environment variable GAME_SERVER (keeping the path and query of the URL the code names);
// without it nothing is sent and the error is "no server".
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static HttpClient s_Client;

		string m_Url;
		byte[] m_Bytes = new byte[0];
		string m_Error;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			m_Url = url;
			Request(postData, headers);
		}

		/// <summary>
		/// The version argument is ignored here and nothing is cached, unlike Unity, which keeps
		/// the download in its cache under that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get { return m_Url; } }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public string error { get { return m_Error; } }
		public byte[] bytes { get { return m_Bytes; } }
		public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }

		public AssetBundle assetBundle
		{
			// Any body that came back without an error gives an empty AssetBundle, and its bytes
			// are never read, where Unity loads the bundle from them.
			get { return m_Error == null && m_Bytes.Length > 0 ? new AssetBundle() : null; }
		}

		public void Dispose()
		{
		}

		void Request(byte[] postData, Hashtable headers)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server))
			{
				m_Error = "no server";
				return;
			}
			Uri named;
			string path;
			if (Uri.TryCreate(m_Url, UriKind.Absolute, out named))
				path = named.PathAndQuery;
			else if (m_Url != null && m_Url.StartsWith("/"))
				path = m_Url;
			else
			{
				m_Error = "<url> malformed";
				return;
			}
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, server.TrimEnd('/') + path);
				if (postData != null)
					request.Content = new ByteArrayContent(postData);
				if (headers != null)
				{
					foreach (DictionaryEntry h in headers)
					{
						string key = h.Key.ToString();
						string value = h.Value == null ? "" : h.Value.ToString();
						if (request.Content != null && key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase))
							request.Content.Headers.ContentType = MediaTypeHeaderValue.Parse(value);
						else if (!request.Headers.TryAddWithoutValidation(key, value) && request.Content != null)
							request.Content.Headers.TryAddWithoutValidation(key, value);
					}
				}
				using (HttpResponseMessage response = Client.Send(request))
				{
					MemoryStream body = new MemoryStream();
					response.Content.ReadAsStream().CopyTo(body);
					m_Bytes = body.ToArray();
					if (!response.IsSuccessStatusCode)
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (HttpRequestException e)
			{
				SocketException socket = e.InnerException as SocketException;
				m_Error = socket != null && socket.SocketErrorCode == SocketError.ConnectionRefused ? "Couldn't connect to server" : e.Message;
			}
			catch (OperationCanceledException)
			{
				m_Error = "Timeout was reached";
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
			if (m_Error != null && m_Error.Length == 0)
				m_Error = "Unknown error";
		}

		static HttpClient Client
		{
			get
			{
				if (s_Client == null)
				{
					HttpClientHandler handler = new HttpClientHandler();
					handler.AllowAutoRedirect = false;
					handler.UseProxy = false;
					s_Client = new HttpClient(handler);
					s_Client.Timeout = TimeSpan.FromSeconds(15);
				}
				return s_Client;
			}
		}
	}

	public sealed class WWWForm
	{
		List<string> m_Fields = new List<string>();

		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value ?? ""));
		}

		public void AddField(string fieldName, int i)
		{
			AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}

		public byte[] data
		{
			get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields.ToArray())); }
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}
	}

	public sealed class AssetBundle : Object
	{
		/// <summary>
		/// Always null here, where Unity gives the bundle's main asset.
		/// </summary>
		public Object mainAsset { get { return null; } }

		public void Unload(bool unloadAllLoadedObjects)
		{
		}
	}

	public sealed class Caching
	{
		public static bool IsVersionCached(string url, int version)
		{
			// Always false here, since nothing is ever cached, unlike Unity, which checks its
			// cache.
			return false;
		}
	}
}
