/*
 * Uses the same call names as Unity's Debug class at four levels: plain, error, warning and
 * assertion. Each level has a direct form and a format form, and each of those comes again with a
 * UniLogCategory as the first argument. LogException takes an Exception and an optional context
 * object.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Core.Logging
{
	public interface IUniLogger 
	{
		void Log(object log, Object objectContext = null);

		void LogFormat(string format, params object[] args);

		void Log(UniLogCategory category, object log, Object objectContext = null);

		void LogFormat(UniLogCategory category, string format, params object[] args);

		/// <summary>
		/// Unlike the plain Log overload, the uncategorised LogError, LogWarning and LogAssertion
		/// give objectContext no default value, so callers must pass one, even if it is null.
		/// </summary>
		void LogError(object log, Object objectContext);

		void LogErrorFormat(string format, params object[] args);

		void LogError(UniLogCategory category, object log, Object objectContext = null);

		void LogErrorFormat(UniLogCategory category, string format, params object[] args);

		void LogWarning(object log, Object objectContext);

		void LogWarningFormat(string format, params object[] args);

		void LogWarning(UniLogCategory category, object log, Object objectContext = null);

		void LogWarningFormat(UniLogCategory category, string format, params object[] args);

		void LogAssertion(object log, Object objectContext);

		void LogAssertionFormat(string format, params object[] args);

		void LogAssertion(UniLogCategory category, object log, Object objectContext = null);

		void LogAssertionFormat(UniLogCategory category, string format, params object[] args);

		void LogException(Exception exception, Object context = null);
	}
}
