using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Different log levels.
    /// </summary>
    public enum Loglevels
    {
        /// <summary>
        /// Ordered by severity: only messages at or above the set level are logged, and None
        /// silences all.
        /// </summary>
        All,
        Information,
        Warning,
        Error,
        Exception,
        None
    }
}
