/*
 * Static facade that forwards every call to one IUniLogger, taken on first use from
 * UniLogDebugger.DefaultLogger and cached in a static field. Callers such as ItemDatabase use it
 * to log without holding a logger instance. Category rules, formatting and the exception path are
 * all decided by the logger it forwards to.
 */
using UnityEngine;

namespace Core.Logging
{
    public class UniLogger
    {
        private static IUniLogger _logger;

        /// <summary>
        /// Resolved lazily. If no UniLogDebugger has been constructed yet, this is null and the
        /// forwarding call throws NullReferenceException. Because null is not cached, the lookup is
        /// tried again on the next call, and once a logger is found it is kept for the rest of the
        /// session.
        /// </summary>
        public static IUniLogger DefaultLogger => _logger ?? (_logger = UniLogDebugger.DefaultLogger);

        #region Log

        /// <summary>
        /// Overloads without a category leave the choice to the logger. UniLogDebugger uses
        /// UniLogCategory.None, so that category needs a LogConfig or the call throws.
        /// </summary>
        public static void Log(object log, Object objectContext = null)
        {
           DefaultLogger.Log(log, objectContext);
        }

        public static void LogFormat(string format, params object[] args)
        {
            DefaultLogger.LogFormat(format, args);
        }

        public static void Log(UniLogCategory category, object log, Object objectContext = null)
        {
           DefaultLogger.Log(category, log, objectContext);
        }

        public static void LogFormat(UniLogCategory category, string format, params object[] args)
        {
            DefaultLogger.LogFormat(category, format, args);
        }

        #endregion

        #region LogError

        public static void LogError(object message, Object context = null)
        {
            DefaultLogger.LogError(message, context);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            DefaultLogger.LogErrorFormat(format, args);
        }

        /// <summary>
        /// Unlike the matching UniLogDebugger overload, this one gives context a default of null,
        /// so callers can omit it.
        /// </summary>
        public static void LogError(UniLogCategory category, object message, Object context = null)
        {
            DefaultLogger.LogError(category, message, context);
        }

        public static void LogErrorFormat(UniLogCategory category, string format, params object[] args)
        {
            DefaultLogger.LogErrorFormat(category, format, args);
        }

        #endregion

        #region LogWarning

        public static void LogWarning(object message, Object context = null)
        {
            DefaultLogger.LogWarning(message, context);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            DefaultLogger.LogWarningFormat(format, args);
        }

        public static void LogWarning(UniLogCategory category, object message, Object context = null)
        {
            DefaultLogger.LogWarning(category, message, context);
        }

        public static void LogWarningFormat(UniLogCategory category, string format, params object[] args)
        {
            DefaultLogger.LogWarningFormat(category, format, args);
        }

        #endregion

        #region LogAssertion

        public static void LogAssertion(object message, Object context = null)
        {
            DefaultLogger.LogAssertion(message, context);
        }

        public static void LogAssertionFormat(string format, params object[] args)
        {
            DefaultLogger.LogAssertionFormat(format, args);
        }

        public static void LogAssertion(UniLogCategory category, object message, Object context = null)
        {
            DefaultLogger.LogAssertion(category, message, context);
        }

        public static void LogAssertionFormat(UniLogCategory category, string format, params object[] args)
        {
            DefaultLogger.LogAssertionFormat(category, format, args);
        }

        #endregion

        #region LogException

        /// <summary>
        /// Passed on unchanged; UniLogDebugger applies no category check to exceptions.
        /// </summary>
        public static void LogException(System.Exception exception, Object context=null)
        {
            DefaultLogger.LogException(exception, context);
        }

        #endregion
    }
}
