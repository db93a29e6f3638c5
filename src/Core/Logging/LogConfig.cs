/*
 * Serializable logging settings for one category: whether it is on, an optional filter of allowed
 * LogTypes, and the color of the category tag.
 */
using UnityEngine;

namespace Core.Logging
{
    [System.Serializable]
    public sealed class LogConfig
    {
        [SerializeField] private UniLogCategory _logCategory;
        /// <summary>
        /// A newly constructed config defaults to enabled, with a white tag.
        /// </summary>
        [SerializeField] private bool           _enabled                            = true;
        [SerializeField] private bool           _enableLogFilter;
        [SerializeField] private Color          _categoryColor                      = Color.white;
        [SerializeField] private LogType[]      _logFilter;

        public UniLogCategory LogCategory => _logCategory;

        public bool Enabled => _enabled;

        public Color CategoryColor => _categoryColor;

        public LogType[] LogFilter => _logFilter;

        public bool EnabledLogFilter => _enableLogFilter;

        /// <summary>
        /// Shallow copy: the fields are copied, but the LogFilter array is shared, so changing its
        /// elements in one config also changes them in the other.
        /// </summary>
        public LogConfig Copy() => new LogConfig
        {
            _logCategory     = _logCategory,
            _enabled         = _enabled,
            _enableLogFilter = _enableLogFilter,
            _logFilter       = _logFilter,
            _categoryColor   = _categoryColor
        };
    }
}
