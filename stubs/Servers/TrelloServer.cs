// Stand-in for the Trello REST API server (api.trello.com/1): boards, lists, cards and attachments kept in memory, with the calls the Trello client makes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;

namespace Servers
{
    /// <summary>
    /// Answers, for any key and token given: GET members/me/boards, GET boards/{id}/lists,
    /// POST cards (url-encoded fields) and POST cards/{id}/attachments (multipart, part "file").
    /// Actions lists what was created, in order ("createCard id", "addAttachmentToCard cardId").
    /// </summary>
    public class TrelloServer : LoopbackServer
    {
        public class Item
        {
            public string id;
            public string name;
        }

        public class Board : Item
        {
            [JsonIgnore] public List<Item> lists = new List<Item>();
        }

        public class Card : Item
        {
            public string desc;
            public string due;
            public string idList;
            public string idBoard;
            [JsonIgnore] public List<Attachment> attachments = new List<Attachment>();
        }

        public class Attachment : Item
        {
            public string mimeType;
            public string fileName;
            public int bytes;
            [JsonIgnore] public byte[] data;
        }

        public readonly List<Board> Boards = new List<Board>();
        public readonly List<Card> Cards = new List<Card>();
        public readonly List<string> Actions = new List<string>();
        int lastId;

        public TrelloServer AddBoard(string name, params string[] lists)
        {
            var board = new Board { id = NewId(), name = name };
            foreach (string list in lists)
                board.lists.Add(new Item { id = NewId(), name = list });
            Boards.Add(board);
            return this;
        }

        string NewId()
        {
            // Ids are a counter written as 24 hex digits, so they have the form of Trello ids but
            // come in order: the first is 23 zeros followed by 1.
            return (++lastId).ToString("x24");
        }

        protected override int Answer(HttpListenerRequest request, byte[] content, out string body)
        {
            string[] path = request.Url.AbsolutePath.Trim('/').Split('/');
            body = "The requested resource was not found.";
            // Any non-empty key and token pass here, unlike Trello, which answers 401 to a key or
            // token it does not know.
            if (string.IsNullOrEmpty(request.QueryString["key"]) || string.IsNullOrEmpty(request.QueryString["token"]))
            {
                body = "invalid key";
                return 401;
            }
            if (path[0] != "1")
                return 404;
            string call = request.HttpMethod + " " + string.Join("/", path.Skip(1).Select((p, i) => i % 2 == 1 ? "{id}" : p));

            // Only the literal me is answered here, while Trello also takes a member id or
            // username; each board comes back with just id and name, where Trello sends many more
            // fields.
            if (call == "GET members/{id}/boards" && path[2] == "me")
                return Json(Boards, out body);
            if (call == "GET boards/{id}/lists")
            {
                Board board = Boards.FirstOrDefault(b => b.id == path[2]);
                return board == null ? 404 : Json(board.lists, out body);
            }
            // Card fields are read only from the url-encoded body, so fields given in the query
            // string are ignored, whereas Trello also reads them from the query.
            if (call == "POST cards")
                return CreateCard(Form(request, content), out body);
            if (call == "POST cards/{id}/attachments")
            {
                Card card = Cards.FirstOrDefault(c => c.id == path[2]);
                return card == null ? 404 : Attach(card, request, content, out body);
            }
            return 404;
        }

        int CreateCard(Dictionary<string, string> form, out string body)
        {
            string value;
            Board board = Boards.FirstOrDefault(b => form.TryGetValue("idList", out value) && b.lists.Any(l => l.id == value));
            DateTime due = default(DateTime);
            if (board == null || (form.TryGetValue("due", out value) && value != "" && !DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal | DateTimeStyles.AdjustToUniversal, out due)))
            {
                body = board == null ? "invalid value for idList" : "invalid value for due";
                return 400;
            }
            var card = new Card { id = NewId(), idList = form["idList"], idBoard = board.id, due = due == default(DateTime) ? null : due.ToString("yyyy-MM-ddTHH:mm:ss.fffZ") };
            form.TryGetValue("name", out card.name);
            form.TryGetValue("desc", out card.desc);
            Cards.Add(card);
            Actions.Add("createCard " + card.id);
            return Json(card, out body);
        }

        int Attach(Card card, HttpListenerRequest request, byte[] content, out string body)
        {
            Attachment attachment = null;
            var fields = new Dictionary<string, string>();
            foreach (var part in Multipart(request.ContentType, content))
            {
                if (part.Item1 == "file")
                    attachment = new Attachment { id = NewId(), fileName = part.Item2, data = part.Item3, bytes = part.Item3.Length };
                else
                    fields[part.Item1] = Encoding.UTF8.GetString(part.Item3);
            }
            // A request without a file part is refused, while Trello also accepts a url parameter
            // to attach a link.
            if (attachment == null)
            {
                body = "invalid value for file";
                return 400;
            }
            if (!fields.TryGetValue("name", out attachment.name))
                attachment.name = attachment.fileName;
            fields.TryGetValue("mimeType", out attachment.mimeType);
            card.attachments.Add(attachment);
            Actions.Add("addAttachmentToCard " + card.id);
            return Json(attachment, out body);
        }

        static int Json(object value, out string body)
        {
            body = JsonConvert.SerializeObject(value);
            return 200;
        }

        static Dictionary<string, string> Form(HttpListenerRequest request, byte[] content)
        {
            var form = new Dictionary<string, string>();
            foreach (string pair in Encoding.UTF8.GetString(content).Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0)
                    form[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return form;
        }

        /// <summary>The parts of a multipart/form-data body: name, file name, bytes.</summary>
        static IEnumerable<Tuple<string, string, byte[]>> Multipart(string contentType, byte[] content)
        {
            // Latin-1 maps each byte to one char, so binary parts come back unchanged.
            Encoding bytes = Encoding.GetEncoding(28591);
            string boundary = "--" + (contentType ?? "").Split(';').Select(p => p.Trim()).Where(p => p.StartsWith("boundary=")).Select(p => p.Substring(9).Trim('"')).FirstOrDefault();
            foreach (string part in bytes.GetString(content).Split(new[] { boundary }, StringSplitOptions.None))
            {
                int split = part.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (split < 0)
                    continue;
                string headers = part.Substring(0, split);
                string data = part.Substring(split + 4);
                if (data.EndsWith("\r\n"))
                    data = data.Substring(0, data.Length - 2);
                yield return Tuple.Create(Attribute(headers, "name"), Attribute(headers, "filename"), bytes.GetBytes(data));
            }
        }

        static string Attribute(string headers, string name)
        {
            int at = headers.IndexOf("; " + name + "=\"", StringComparison.Ordinal);
            if (at < 0)
                return null;
            at += name.Length + 4;
            return headers.Substring(at, headers.IndexOf('"', at) - at);
        }
    }
}
