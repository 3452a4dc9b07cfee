// Stand-in-only base (no vendor counterpart) of the replacements for the servers that the code names: plain HTTP on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    public abstract class LoopbackServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();

        public int Port { get; private set; }

        /// <summary>What UNITY_WWW_HOST_MAP maps a host to: 127.0.0.1:port.</summary>
        public string Address
        {
            get { return "127.0.0.1:" + Port; }
        }

        /// <summary>Starts listening on the port, or on a free one when it is 0.</summary>
        public LoopbackServer Start(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true, Name = GetType().Name }.Start();
            return this;
        }

        public void Dispose()
        {
            listener.Close();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            int status;
            string body;
            try
            {
                byte[] content;
                using (var ms = new MemoryStream())
                {
                    request.InputStream.CopyTo(ms);
                    content = ms.ToArray();
                }
                lock (this)
                    status = Answer(request, content, out body);
            }
            catch (Exception e)
            {
                status = 500;
                body = e.Message;
            }
            Console.WriteLine("[{0}] {1} {2} -> {3}", GetType().Name, request.HttpMethod, request.Url.AbsolutePath, status);
            try
            {
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = body.StartsWith("{") || body.StartsWith("[") ? "application/json; charset=utf-8" : "text/plain; charset=utf-8";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>Answers one request: the status code, and the body in body.</summary>
        protected abstract int Answer(HttpListenerRequest request, byte[] content, out string body);
    }
}
