// Stand-in for Unity's UnityEngine.WWW (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    // Real HTTP on a background thread, to this machine only. The environment variable UNITY_WWW_HOST_MAP
    // ("api.trello.com=127.0.0.1:5555;other.host=http://127.0.0.1:6000") sends a host that the code names to a
    // loopback address (plain http unless a scheme is given; path and query are kept). Loopback hosts go through
    // as they are; file:// URLs read the local file; any other URL ends with a network error and no connection.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public const string HostMapVariable = "UNITY_WWW_HOST_MAP";

        readonly object m_Lock = new object();
        readonly string m_Url;
        volatile bool m_Done;
        readonly ManualResetEventSlim m_Finished = new ManualResetEventSlim();
        byte[] m_Bytes = new byte[0];
        string m_Error;
        Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>();
        float m_Progress;
        bool m_Disposed;
        HttpWebRequest m_Request;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

        public WWW(string url, byte[] postData) : this(url, postData, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            Start(url, postData, headers ?? new Dictionary<string, string>());
        }

        public string url { get { return m_Url; } }

        public bool isDone { get { return m_Done; } }

        public float progress { get { lock (m_Lock) return m_Done ? 1f : m_Progress; } }

        /// <summary>
        /// Stays at 0 until the request finishes and then jumps to 1, with no real upload progress;
        /// Unity's WWW reports upload progress as the body is sent.
        /// </summary>
        public float uploadProgress { get { return m_Done ? 1f : 0f; } }

        public int bytesDownloaded { get { lock (m_Lock) return m_Bytes.Length; } }

        public string error { get { lock (m_Lock) return m_Error; } }

        public byte[] bytes { get { lock (m_Lock) return m_Bytes; } }

        /// <summary>
        /// Always decodes as UTF-8, after dropping a UTF-8 byte-order mark. Unity's WWW decodes
        /// with the charset named in the response's Content-Type header when it gives one.
        /// </summary>
        public string text
        {
            get
            {
                byte[] b = bytes;
                if (b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF)
                    return Encoding.UTF8.GetString(b, 3, b.Length - 3);
                return Encoding.UTF8.GetString(b);
            }
        }

        // Header names upper-cased, plus STATUS with the status line.
        public Dictionary<string, string> responseHeaders
        {
            get { lock (m_Lock) return new Dictionary<string, string>(m_ResponseHeaders); }
        }

        // The stand-in's frames take no real time, so a coroutine that yields the request waits here for its answer.
        public override bool keepWaiting { get { m_Finished.Wait(); return !m_Done; } }

        public void Dispose()
        {
            HttpWebRequest request;
            lock (m_Lock)
            {
                m_Disposed = true;
                request = m_Request;
            }
            if (request != null && !m_Done)
                request.Abort();
        }

        void Start(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(null, "Malformed URL", null);
                return;
            }
            if (uri.IsFile)
            {
                ReadFile(uri);
                return;
            }
            if (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
            {
                Finish(null, "Unsupported protocol", null);
                return;
            }
            Uri target = Resolve(uri);
            if (target == null)
            {
                // Nothing outside this machine is reached.
                Finish(null, "Cannot resolve destination host", null);
                return;
            }
            var thread = new Thread(() => Send(target, uri.Host, postData, headers));
            thread.IsBackground = true;
            thread.Name = "WWW " + uri.Host;
            thread.Start();
        }

        void ReadFile(Uri uri)
        {
            try
            {
                Finish(File.ReadAllBytes(uri.LocalPath), null, null);
            }
            catch (Exception)
            {
                Finish(null, "Couldn't open file " + uri.LocalPath, null);
            }
        }

        static Uri Resolve(Uri uri)
        {
            if (uri.IsLoopback)
                return uri;
            string map = Environment.GetEnvironmentVariable(HostMapVariable);
            if (string.IsNullOrEmpty(map))
                return null;
            foreach (string entry in map.Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = entry.IndexOf('=');
                if (eq <= 0)
                    continue;
                string host = entry.Substring(0, eq).Trim();
                if (!string.Equals(host, uri.Host, StringComparison.OrdinalIgnoreCase))
                    continue;
                string to = entry.Substring(eq + 1).Trim();
                if (to.IndexOf("://", StringComparison.Ordinal) < 0)
                    to = "http://" + to;
                Uri baseUri;
                if (!Uri.TryCreate(to, UriKind.Absolute, out baseUri) || !baseUri.IsLoopback)
                    return null;
                var b = new UriBuilder(uri) { Scheme = baseUri.Scheme, Host = baseUri.Host, Port = baseUri.Port };
                return b.Uri;
            }
            return null;
        }

        void Send(Uri target, string originalHost, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(target);
                lock (m_Lock)
                {
                    if (!m_Disposed)
                        m_Request = request;
                }
                if (m_Request == null)
                {
                    Finish(null, "Request aborted", null);
                    return;
                }
                request.Proxy = null;
                request.Method = postData != null ? "POST" : "GET";
                // Requests fail with "Request timeout" after 30 seconds; Unity's WWW sets no
                // timeout of its own.
                request.Timeout = 30000;
                foreach (var h in headers)
                {
                    if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                        request.ContentType = h.Value;
                    else if (string.Equals(h.Key, "User-Agent", StringComparison.OrdinalIgnoreCase))
                        request.UserAgent = h.Value;
                    else if (string.Equals(h.Key, "Accept", StringComparison.OrdinalIgnoreCase))
                        request.Accept = h.Value;
                    else
                        request.Headers[h.Key] = h.Value;
                }
                if (postData != null)
                {
                    if (request.ContentType == null)
                        request.ContentType = "application/x-www-form-urlencoded";
                    request.ContentLength = postData.Length;
                    using (Stream s = request.GetRequestStream())
                        s.Write(postData, 0, postData.Length);
                }
                HttpWebResponse response;
                try
                {
                    response = (HttpWebResponse)request.GetResponse();
                }
                catch (WebException e) when (e.Response is HttpWebResponse)
                {
                    response = (HttpWebResponse)e.Response;
                }
                using (response)
                {
                    var body = new MemoryStream();
                    using (Stream s = response.GetResponseStream())
                    {
                        long total = response.ContentLength;
                        var buffer = new byte[8192];
                        int n;
                        while ((n = s.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            body.Write(buffer, 0, n);
                            if (total > 0)
                                lock (m_Lock) m_Progress = Math.Min(0.99f, body.Length / (float)total);
                        }
                    }
                    var responseHeaders = new Dictionary<string, string>();
                    int code = (int)response.StatusCode;
                    responseHeaders["STATUS"] = string.Format("HTTP/{0} {1} {2}", response.ProtocolVersion, code, response.StatusDescription);
                    foreach (string key in response.Headers.AllKeys)
                        responseHeaders[key.ToUpperInvariant()] = response.Headers[key];
                    string error = code >= 400 ? code + " " + response.StatusDescription : null;
                    Finish(body.ToArray(), error, responseHeaders);
                }
            }
            catch (WebException e)
            {
                string error;
                switch (e.Status)
                {
                    case WebExceptionStatus.NameResolutionFailure: error = "Cannot resolve destination host"; break;
                    case WebExceptionStatus.ConnectFailure: error = "Cannot connect to destination host"; break;
                    case WebExceptionStatus.Timeout: error = "Request timeout"; break;
                    case WebExceptionStatus.RequestCanceled: error = "Request aborted"; break;
                    default: error = e.Message; break;
                }
                Finish(null, error, null);
            }
            catch (Exception e)
            {
                Finish(null, e.Message, null);
            }
        }

        void Finish(byte[] body, string error, Dictionary<string, string> headers)
        {
            lock (m_Lock)
            {
                m_Bytes = body ?? new byte[0];
                m_Error = error;
                m_ResponseHeaders = headers ?? new Dictionary<string, string>();
                m_Progress = 1f;
                m_Request = null;
            }
            m_Done = true;
            m_Finished.Set();
        }
    }
}
