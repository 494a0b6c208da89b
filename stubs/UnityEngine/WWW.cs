// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>An HTTP request made in the background with HttpClient; poll isDone or yield it from a coroutine. Every
	/// request goes to the server named by the environment variable PROGRAM_WWW_REDIRECT (e.g. "http://127.0.0.1:5123"),
	/// keeping the path and query (the original host is sent as X-Forwarded-Host); without it requests fail as offline.</summary>
	public class WWW
	{
		static readonly HttpClient m_client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

		readonly string m_url;
		readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		byte[] m_bytes = new byte[0];
		string m_error;
		Texture2D m_texture;
		volatile bool m_isDone;

		/// <summary>GET request.</summary>
		public WWW(string url) : this(url, null)
		{
		}

		/// <summary>POST of the form's fields.</summary>
		public WWW(string url, WWWForm form)
		{
			m_url = url;
			string redirect = Environment.GetEnvironmentVariable("PROGRAM_WWW_REDIRECT");
			if (string.IsNullOrEmpty(redirect) || !Uri.TryCreate(url, UriKind.Absolute, out Uri original))
			{
				m_error = string.IsNullOrEmpty(redirect) ? "Cannot resolve destination host" : "malformed URL";
				m_isDone = true;
				return;
			}
			HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, redirect.TrimEnd('/') + original.PathAndQuery);
			request.Content = form?.Content();
			request.Headers.TryAddWithoutValidation("X-Forwarded-Host", original.Authority);
			Task.Run(() => Transfer(request));
		}

		public bool isDone => m_isDone;

		/// <summary>Null on success; otherwise a message such as "404 Not Found" or the network failure.</summary>
		public string error => m_isDone ? m_error : null;
		public byte[] bytes => m_isDone ? m_bytes : new byte[0];

		/// <summary>The body as UTF-8 text ("" until done).</summary>
		public string text => m_isDone ? new StreamReader(new MemoryStream(m_bytes)).ReadToEnd() : "";

		/// <summary>Response headers (looked up case-insensitively), plus "STATUS".</summary>
		public Dictionary<string, string> responseHeaders => m_isDone ? m_headers : new Dictionary<string, string>();

		/// <summary>A texture placeholder named after the URL, of the image's size (PNG or JPEG) or else 8x8.</summary>
		public Texture2D textureNonReadable
		{
			get
			{
				if (m_texture is null)
				{
					m_texture = new Texture2D(8, 8) { name = m_url };
					if (m_isDone && ImageData.TryReadSize(m_bytes, out int width, out int height))
					{
						m_texture.width = width;
						m_texture.height = height;
					}
				}
				return m_texture;
			}
		}

		async Task Transfer(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await m_client.SendAsync(request))
				{
					m_bytes = await response.Content.ReadAsByteArrayAsync();
					foreach (var h in response.Headers.NonValidated.Concat(response.Content.Headers.NonValidated))
						m_headers[h.Key] = string.Join(", ", h.Value);
					string status = (int)response.StatusCode + " " + response.ReasonPhrase;
					m_headers["STATUS"] = "HTTP/" + response.Version + " " + status;
					if (!response.IsSuccessStatusCode)
						m_error = status;
				}
			}
			catch (Exception e)
			{
				m_error = e is TaskCanceledException ? "Request timeout" : (e.InnerException ?? e).Message;
			}
			m_isDone = true;
		}
	}
}
