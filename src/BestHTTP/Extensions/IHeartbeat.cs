using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Minimalistic interface for delta-time updated objects. Classes implementing this interface are available to register to the HeartbeatManager component to receive OnHeartbeatUpdate calls.
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// HeartbeatManager will call this function on all objects that are registered to it.
        /// </summary>
        /// <param name="dif">The elapsed time since the previous call of this function.</param>
        void OnHeartbeatUpdate(System.TimeSpan dif);
    } 
}
