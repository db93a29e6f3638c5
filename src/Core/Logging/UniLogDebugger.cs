/*
 * IUniLogger implementation that checks and formats messages before passing them to Unity's Debug.
 * The constructor copies per-category LogConfigs from UniLoggerSettings into a dictionary. Every
 * log call first asks IsLoggingPossible whether its category and LogType pass. FormatMessage then
 * wraps the text in a colored category tag, adding time and frame number when the settings ask for
 * them. Overloads without a category use UniLogCategory.None. The first instance created becomes
 * the static DefaultLogger that UniLogger forwards to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using UnityEngine;

namespace Core.Logging
{
    public sealed class UniLogDebugger : IUniLogger
    {
        private const string LogFormatDefault       = "<color={0}>[<b>{1}</b>]</color> {2}";
        private const string LogFormatWithTimestamp = "<color={0}>[<b>{1}</b>][<b>{2}</b>:<<b>{3}</b>>]</color> {4}";

        public static            UniLogDebugger                           DefaultLogger { get; private set; }
        private readonly         UniLoggerSettings                        _loggerSettings;
        private readonly         Dictionary<UniLogCategory, LogConfig>    _logConfigs;

        public UniLogDebugger(UniLoggerSettings loggerSettings)
        {
            _loggerSettings = loggerSettings;
            _logConfigs = new Dictionary<UniLogCategory, LogConfig>();
            // Only categories present in the settings reach the dictionary, and later lookups use
            // the indexer. Logging under a category with no LogConfig, including None for the
            // overloads without a category, therefore throws KeyNotFoundException.
            _loggerSettings.GetLogConfig(ref _logConfigs);
            // Later instances leave DefaultLogger pointing at the first one created.
            if (DefaultLogger == null)
            {
                DefaultLogger = this;
            }
        }

        public void LogException(System.Exception exception, Object context=null)
        {
            // Exceptions skip the category check and the formatting, and always go straight to
            // Debug.LogException.
            Debug.LogException(exception, context);
        }

        private string FormatMessage(UniLogCategory category, object logMessage) 
        {
            // ToHtmlStringRGB gives six hex digits without alpha, so Color.white becomes #FFFFFF.
            var hexColor = $"#{ColorUtility.ToHtmlStringRGB(_logConfigs[category].CategoryColor)}";
            // With timestamps on, the bracketed prefix also shows the wall-clock time as
            // HH:mm:ss:fff (for example 14:05:09:042) and Time.frameCount. The Unity console
            // renders the color and bold tags as rich text.
            return _loggerSettings.EnableTimestamp
                       ? string.Format(LogFormatWithTimestamp, hexColor, category,
                                       DateTime.Now.ToString("HH:mm:ss:fff"), Time.frameCount, logMessage)
                       : string.Format(LogFormatDefault, hexColor, category, logMessage);
        }

        private bool IsLoggingPossible(UniLogCategory category, LogType logType)
        {
            // Examples: Enabled with the filter off passes every LogType. Enabled with the filter
            // on and LogFilter holding only Error lets LogError through but blocks Log and
            // LogWarning. The filter on with a null or empty LogFilter blocks everything, and
            // Enabled false blocks all.
            var config = _logConfigs[category];
            var enabledCategory = config.Enabled && !config.EnabledLogFilter;
            var enabledDebugFilter = config.Enabled && config.EnabledLogFilter &&
                                     config.LogFilter != null &&
                                     config.LogFilter.Contains(logType);
            return enabledCategory || enabledDebugFilter;
        }
        
        #region ILog Implementation

        public void Log(object log, Object objectContext = null) 
            => Log(UniLogCategory.None, log, objectContext);

        public void LogFormat(string format, params object[] args) 
            => LogFormat(UniLogCategory.None, format, args);

        public void Log(UniLogCategory category, object log, Object objectContext = null)
        {
            if (!IsLoggingPossible(category, LogType.Log)) return;
            Debug.Log(FormatMessage(category, log), objectContext);
        }

        public void LogFormat(UniLogCategory category, string format, params object[] args)
        {
            if (!IsLoggingPossible(category, LogType.Log)) return;
            // The caller's format string is inserted into the prefix as an argument, so its
            // placeholders are not consumed there; Debug.LogFormat then fills them from args.
            Debug.LogFormat(FormatMessage(category, format), args);
        }

        public void LogError(object message, Object context = null)
            => LogError(UniLogCategory.None, message, context);

        public void LogErrorFormat(string format, params object[] args)
            => LogErrorFormat(UniLogCategory.None, format, args);

        public void LogError(UniLogCategory category, object message, Object context)
        {
            if (!IsLoggingPossible(category, LogType.Error)) return;
            Debug.LogError(FormatMessage(category, message), context);
        }

        public void LogErrorFormat(UniLogCategory category, string format, params object[] args)
        {
            if (!IsLoggingPossible(category, LogType.Error)) return;
            Debug.LogErrorFormat(FormatMessage(category, format), args);
        }

        public void LogWarning(object message, Object context = null) 
            => LogWarning(UniLogCategory.None, message, context);

        public void LogWarningFormat(string format, params object[] args) 
            => LogWarningFormat(UniLogCategory.None, format, args);

        public void LogWarning(UniLogCategory category, object message, Object context)
        {
            if (!IsLoggingPossible(category, LogType.Warning)) return;
            Debug.LogWarning(FormatMessage(category, message), context);
        }

        public void LogWarningFormat(UniLogCategory category, string format, params object[] args)
        {
            if (!IsLoggingPossible(category, LogType.Warning)) return;
            Debug.LogWarningFormat(FormatMessage(category, format), args);
        }

        public void LogAssertion(object message, Object context = null) 
            => LogAssertion(UniLogCategory.None, message, context);

        public void LogAssertionFormat(string format, params object[] args) 
            => LogAssertionFormat(UniLogCategory.None, format, args);

        public void LogAssertion(UniLogCategory category, object message, Object context = null)
        {
            if (!IsLoggingPossible(category, LogType.Assert)) return;
        }

        public void LogAssertionFormat(UniLogCategory category, string format, params object[] args)
        {
            if (!IsLoggingPossible(category, LogType.Assert)) return;
        }

        #endregion
    }
}
