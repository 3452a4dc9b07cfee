// Stand-in for Unity's UnityEngine.WWWForm (engine not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    // Form data for a POST: url-encoded when it holds fields only, multipart/form-data once binary data is added.
    public class WWWForm
    {
        class Part
        {
            public string name;
            public byte[] data;
            public string fileName;
            public string mimeType;
            public bool binary;
        }

        readonly List<Part> m_Parts = new List<Part>();
        readonly string m_Boundary;
        bool m_Multipart;

        public WWWForm()
        {
            m_Boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N").Substring(0, 20);
        }

        public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }

        public void AddField(string fieldName, string value, Encoding e)
        {
            // The part is labelled utf-8 whatever encoding e is, and the url-encoded body reads
            // these bytes back as UTF-8 text. Unity's WWWForm labels the part with e's own
            // charset.
            m_Parts.Add(new Part { name = fieldName, data = e.GetBytes(value ?? string.Empty), mimeType = "text/plain; charset=\"utf-8\"" });
        }

        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

        public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Parts.Add(new Part
            {
                name = fieldName,
                data = contents ?? new byte[0],
                fileName = fileName ?? (fieldName + ".dat"),
                mimeType = mimeType ?? "application/octet-stream",
                binary = true
            });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var h = new Dictionary<string, string>();
                h["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=" + m_Boundary : "application/x-www-form-urlencoded";
                return h;
            }
        }

        public byte[] data
        {
            get
            {
                var ms = new MemoryStream();
                if (m_Multipart)
                {
                    foreach (Part p in m_Parts)
                    {
                        Write(ms, "--" + m_Boundary + "\r\n");
                        string disposition = "Content-Disposition: form-data; name=\"" + p.name + "\"";
                        if (p.binary)
                            disposition += "; filename=\"" + p.fileName + "\"";
                        Write(ms, disposition + "\r\n");
                        Write(ms, "Content-Type: " + p.mimeType + "\r\n\r\n");
                        ms.Write(p.data, 0, p.data.Length);
                        Write(ms, "\r\n");
                    }
                    Write(ms, "--" + m_Boundary + "--\r\n");
                }
                else
                {
                    for (int i = 0; i < m_Parts.Count; i++)
                    {
                        if (i > 0)
                            Write(ms, "&");
                        Write(ms, WebUtility.UrlEncode(m_Parts[i].name) + "=" + WebUtility.UrlEncode(Encoding.UTF8.GetString(m_Parts[i].data)));
                    }
                }
                return ms.ToArray();
            }
        }

        static void Write(Stream s, string text)
        {
            byte[] b = Encoding.UTF8.GetBytes(text);
            s.Write(b, 0, b.Length);
        }
    }
}
