// Stand-in for UnityEngine.Debug and LogType (Unity engine): each message is one stdout line prefixed
// "[Log] ", "[Warning] ", "[Error] " or "[Exception] ", and is raised on Application.logMessageReceived
// with the caller's stack trace (an exception's own trace for LogException).
using System;
using System.Diagnostics;
using System.Linq;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public static class Debug
    {
        /// <summary>The player runs as the editor and a development build do.</summary>
        public static bool isDebugBuild => true;

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here and in the other overloads that take one, whereas
        /// Unity uses it to link the console entry to that object.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogWarningFormat(string format, params object[] args) => Write(LogType.Warning, string.Format(format, args));
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => LogException(exception, null);

        public static void LogException(Exception exception, Object context)
        {
            var stackTrace = exception.StackTrace ?? "";
            var where = stackTrace.Split('\n').FirstOrDefault()?.Trim();
            var text = $"{exception.GetType().Name}: {exception.Message}";
            Emit(LogType.Exception, string.IsNullOrEmpty(where) ? text : $"{text} ({where})", stackTrace);
        }

        private static void Write(LogType type, object message) => Emit(type, message?.ToString() ?? "Null", CallerStackTrace());

        /// <summary>The frames above Debug's own, one a line.</summary>
        private static string CallerStackTrace() => string.Join("\n", new StackTrace(true).ToString().Split('\n')
            .Select(line => line.Trim()).Where(line => line.Length > 0 && !line.StartsWith("at UnityEngine.Debug.")));

        private static void Emit(LogType type, string text, string stackTrace)
        {
            var prefix = type switch
            {
                LogType.Log => "[Log] ",
                LogType.Warning => "[Warning] ",
                LogType.Exception => "[Exception] ",
                _ => "[Error] ",
            };
            Console.Out.WriteLine(prefix + text.Replace("\r\n", "\n").Replace("\n", " | "));
            Application.RaiseLogMessage(text, stackTrace, type);
        }
    }
}
