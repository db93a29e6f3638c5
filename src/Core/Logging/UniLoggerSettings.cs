/*
 * Logging settings asset holding the per-category LogConfigs and the timestamp switch that
 * UniLogDebugger reads.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Core.Logging
{
    [CreateAssetMenu(fileName = "UniLoggerSettings", menuName = "Settings/UnitLoggerSettings", order = 1)]
    public sealed class UniLoggerSettings : ScriptableObject
    {
        [SerializeField] private LogConfig[] _logConfigs;
        [SerializeField] private bool _enableTimestamp;

        public bool EnableTimestamp => _enableTimestamp;

        public void GetLogConfig(ref Dictionary<UniLogCategory, LogConfig> logConfigs)
        {
            // Each non-null config is copied in under its category. If two configs share a
            // category, the later one overwrites the earlier, and dictionary entries not listed
            // here are kept.
            foreach (var config in _logConfigs)
            {
                if (config != null)
                    logConfigs[config.LogCategory] = config.Copy();
            }
        }
    }
}
