// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (engine not available here); src only imports the
// namespace, so only the URL escaping helpers are here.
using System;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        public static string EscapeURL(string s) { return s == null ? null : Uri.EscapeDataString(s).Replace("%20", "+"); }

        public static string UnEscapeURL(string s) { return s == null ? null : Uri.UnescapeDataString(s.Replace("+", " ")); }
    }
}
