// Part of the plain stand-in for the Unity engine.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// An HTTP request made in the background with HttpClient; poll isDone or yield it from a coroutine.
    /// When the environment variable PROGRAM_WWW_REDIRECT is set (e.g. "http://127.0.0.1:5123"), every request goes to
    /// that server instead, keeping the path and query (the original host is sent as X-Forwarded-Host).
    /// </summary>
    public class WWW : IDisposable
    {
        #region Fields
        const string RedirectVariable = "PROGRAM_WWW_REDIRECT";

        static readonly HttpClient m_client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = TimeSpan.FromSeconds(10) })
        {
            Timeout = TimeSpan.FromSeconds(30),
        };

        readonly string m_url;
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        readonly Dictionary<string, string> m_headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        byte[] m_bytes = new byte[0];
        string m_error;
        Texture2D m_texture;
        volatile bool m_isDone;
        #endregion

        #region Construction
        /// <summary>GET request.</summary>
        public WWW(string url)
        {
            m_url = url;
            Start(HttpMethod.Get, null, null);
        }

        /// <summary>POST of the form's fields (multipart/form-data when it has binary data, else url-encoded).</summary>
        public WWW(string url, WWWForm form)
        {
            m_url = url;
            Start(HttpMethod.Post, form == null ? null : BuildContent(form), null);
        }

        /// <summary>POST of raw data (GET when null).</summary>
        public WWW(string url, byte[] postData) : this(url, postData, null)
        {
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_url = url;
            Start(postData == null ? HttpMethod.Get : HttpMethod.Post, postData == null ? null : new ByteArrayContent(postData), headers);
        }
        #endregion

        #region Properties
        public string url
        {
            get { return m_url; }
        }

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_isDone ? 1f : 0f; }
        }

        /// <summary>Null on success; otherwise a message such as "404 Not Found" or the network failure.</summary>
        public string error
        {
            get { return m_isDone ? m_error : null; }
        }

        public byte[] bytes
        {
            get { return m_isDone ? m_bytes : new byte[0]; }
        }

        /// <summary>The body as UTF-8 text ("" until done).</summary>
        public string text
        {
            get
            {
                if (!m_isDone)
                    return string.Empty;
                int skip = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, skip, m_bytes.Length - skip);
            }
        }

        /// <summary>Response headers as the server named them (looked up case-insensitively), plus "STATUS".</summary>
        public Dictionary<string, string> responseHeaders
        {
            get { return m_isDone ? m_headers : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); }
        }

        /// <summary>A texture placeholder of the image's size (PNG or JPEG), else 8x8.</summary>
        public Texture2D texture
        {
            get
            {
                if (m_texture is null)
                {
                    m_texture = new Texture2D(8, 8);
                    m_texture.name = m_url ?? string.Empty;
                    if (m_isDone)
                        m_texture.LoadImage(m_bytes);
                }
                return m_texture;
            }
        }

        public Texture2D textureNonReadable
        {
            get { return texture; }
        }
        #endregion

        #region Methods
        /// <summary>Form-encodes the text (spaces become '+').</summary>
        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        public static string UnEscapeURL(string s)
        {
            return WebUtility.UrlDecode(s);
        }

        /// <summary>Aborts the request if it is still running.</summary>
        public void Dispose()
        {
            if (!m_isDone)
                m_cancel.Cancel();
        }
        #endregion

        #region Transfer
        static HttpContent BuildContent(WWWForm form)
        {
            if (!form.hasBinary)
            {
                List<KeyValuePair<string, string>> pairs = new List<KeyValuePair<string, string>>();
                foreach (WWWForm.Field f in form.fields)
                    pairs.Add(new KeyValuePair<string, string>(f.name, f.value));
                return new FormUrlEncodedContent(pairs);
            }
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (WWWForm.Field f in form.fields)
            {
                if (f.data == null)
                {
                    multipart.Add(new StringContent(f.value, Encoding.UTF8), f.name);
                    continue;
                }
                ByteArrayContent file = new ByteArrayContent(f.data);
                file.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mimeType);
                multipart.Add(file, f.name, f.fileName);
            }
            return multipart;
        }

        static bool TryTarget(string url, out Uri target, out string originalHost)
        {
            target = null;
            originalHost = null;
            Uri original;
            if (string.IsNullOrEmpty(url) || !Uri.TryCreate(url, UriKind.Absolute, out original) || (original.Scheme != "http" && original.Scheme != "https"))
                return false;
            string redirect = Environment.GetEnvironmentVariable(RedirectVariable);
            if (string.IsNullOrEmpty(redirect))
            {
                target = original;
                return true;
            }
            originalHost = original.Authority;
            return Uri.TryCreate(redirect.TrimEnd('/') + original.PathAndQuery, UriKind.Absolute, out target);
        }

        void Start(HttpMethod method, HttpContent content, Dictionary<string, string> headers)
        {
            Uri target;
            string originalHost;
            if (!TryTarget(m_url, out target, out originalHost))
            {
                m_error = "malformed URL";
                m_isDone = true;
                return;
            }
            HttpRequestMessage request = new HttpRequestMessage(method, target);
            request.Content = content;
            if (originalHost != null)
                request.Headers.TryAddWithoutValidation("X-Forwarded-Host", originalHost);
            if (headers != null)
                foreach (KeyValuePair<string, string> h in headers)
                    if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                    {
                        request.Content.Headers.Remove(h.Key);
                        request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
            Task.Run(() => Transfer(request));
        }

        async Task Transfer(HttpRequestMessage request)
        {
            try
            {
                using (request)
                using (HttpResponseMessage response = await m_client.SendAsync(request, m_cancel.Token).ConfigureAwait(false))
                {
                    m_bytes = await response.Content.ReadAsByteArrayAsync(m_cancel.Token).ConfigureAwait(false);
                    foreach (KeyValuePair<string, HeaderStringValues> h in response.Headers.NonValidated)
                        m_headers[h.Key] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, HeaderStringValues> h in response.Content.Headers.NonValidated)
                        m_headers[h.Key] = string.Join(", ", h.Value);
                    int code = (int)response.StatusCode;
                    string reason = string.IsNullOrEmpty(response.ReasonPhrase) ? response.StatusCode.ToString() : response.ReasonPhrase;
                    m_headers["STATUS"] = "HTTP/" + response.Version + " " + code + " " + reason;
                    if (!response.IsSuccessStatusCode)
                        m_error = code + " " + reason;
                }
            }
            catch (OperationCanceledException)
            {
                m_error = m_cancel.IsCancellationRequested ? "Aborted" : "Request timeout";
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
        #endregion
    }
}
