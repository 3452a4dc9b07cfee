// Stand-in for Unity's UnityEngine.Debug (engine not available here); writes to standard output.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4
    }

    public static class Debug
    {
        static readonly object s_lock = new object();

        /// <summary>
        /// Always true in this stub, whereas Unity gives true only in the editor and in development
        /// builds and false in release players.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }

        public static bool developerConsoleVisible { get; set; }

        internal static void Write(LogType type, string text)
        {
            string prefix;
            switch (type)
            {
                case LogType.Warning: prefix = "[Warning] "; break;
                case LogType.Error: prefix = "[Error] "; break;
                case LogType.Assert: prefix = "[Assert] "; break;
                case LogType.Exception: prefix = "[Exception] "; break;
                default: prefix = ""; break;
            }
            lock (s_lock)
                Console.Out.WriteLine(prefix + text);
            try { Application.RaiseLog(text, "", type); }
            catch (Exception) { }
        }

        static string Str(object message) { return message == null ? "Null" : message.ToString(); }

        public static void Log(object message) { Write(LogType.Log, Str(message)); }
        /// <summary>
        /// The context object is ignored here and by every other overload that takes one, whereas
        /// Unity uses it to highlight that object when the console entry is selected.
        /// </summary>
        public static void Log(object message, Object context) { Write(LogType.Log, Str(message)); }
        public static void LogWarning(object message) { Write(LogType.Warning, Str(message)); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, Str(message)); }
        public static void LogError(object message) { Write(LogType.Error, Str(message)); }
        public static void LogError(object message, Object context) { Write(LogType.Error, Str(message)); }

        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogFormat(Object context, string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogWarningFormat(Object context, string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogErrorFormat(Object context, string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }

        public static void LogException(Exception exception) { LogException(exception, null); }

        public static void LogException(Exception exception, Object context)
        {
            if (exception is System.Reflection.TargetInvocationException && exception.InnerException != null)
                exception = exception.InnerException;
            Write(LogType.Exception, exception == null ? "Null" : exception.GetType().FullName + ": " + exception.Message + Environment.NewLine + ScriptFrames(exception.StackTrace));
        }

        // the stack trace down to the script's frames (without the stand-in's reflection call)
        static string ScriptFrames(string trace)
        {
            if (trace == null) return "";
            var lines = trace.Split('\n');
            var sb = new System.Text.StringBuilder();
            foreach (var line in lines)
            {
                if (line.Contains("System.Reflection.") || line.Contains("(wrapper managed-to-native)")) break;
                sb.Append(line.TrimEnd('\r')).Append('\n');
            }
            return sb.ToString().TrimEnd('\n');
        }

        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, Str(message)); }
        public static void Assert(bool condition, string message) { if (!condition) Write(LogType.Assert, message); }
        public static void Assert(bool condition, object message, Object context) { if (!condition) Write(LogType.Assert, Str(message)); }
        public static void AssertFormat(bool condition, string format, params object[] args) { if (!condition) Write(LogType.Assert, string.Format(format, args)); }

        /// <summary>
        /// Empty in this stub, as are the other DrawLine and DrawRay overloads, whereas Unity draws
        /// the line in the Scene view for the given duration.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }

        /// <summary>
        /// Empty in this stub, whereas Unity pauses the editor when this is called.
        /// </summary>
        public static void Break() { }
        public static void ClearDeveloperConsole() { }
    }
}
