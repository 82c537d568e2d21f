namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// Represents the State of an EventSource instance.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// The instance is in the initial state. Establish a connection, if not already started one, by the Open() call.
        /// </summary>
        Initial,

        /// <summary>
        /// Establishing a connection.
        /// </summary>
        Connecting,

        /// <summary>
        /// A connection is open.
        /// </summary>
        Open,

        /// <summary>
        /// An error occured and the instance is in its retry state. If the retry call (optionaly supplied by the user when the error happens) returns false, then the plugin won't retry to establish a connection.
        /// </summary>
        Retrying,

        /// <summary>
        /// Closing the connection.
        /// </summary>
        Closing,

        /// <summary>
        /// A connection is closed.
        /// </summary>
        Closed
    }
}
