// Stand-in for the document server that the ads configuration is downloaded from (its text export, /document/d/ID/export?format=txt): serves the text of a file it is given.
using System.IO;
using System.Net;

namespace Servers
{
    /// <summary>
    /// Holds one document, the file given, read anew at each request: GET
    /// /document/d/{any id}/export?format=txt answers its text.
    /// </summary>
    public class DocsServer : LoopbackServer
    {
        readonly string file;

        public DocsServer(string file)
        {
            this.file = file;
        }

        protected override int Answer(HttpListenerRequest request, byte[] content, out string body)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            if (request.HttpMethod != "GET" || path.Length != 4 || path[0] != "document" || path[1] != "d" || path[3] != "export" || !File.Exists(file))
            {
                body = "Not Found";
                return 404;
            }
            if (request.QueryString["format"] != "txt")
            {
                body = "Unsupported export format";
                return 400;
            }
            body = File.ReadAllText(file);
            return 200;
        }
    }
}
