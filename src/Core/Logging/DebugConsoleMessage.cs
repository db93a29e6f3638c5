/*
 * Holds one log entry's message text, stack trace and Unity LogType as a struct.
 */
using UnityEngine;

namespace Core.Logging
{
    public struct DebugConsoleMessage
    {
        public string Message;
        public string Stacktrace;
        public LogType LogType;
    }
}
