namespace BestHTTP.SignalR
{
    /// <summary>
    /// Lifecycle order; Reconnecting can go back to Connected or on to Closed.
    /// </summary>
    public enum ConnectionStates
    {
        Initial,
        Authenticating,
        Negotiating,
        Connecting,
        Connected,
        Reconnecting,
        Closed
    }

    /// <summary>
    /// SignalR message types.
    /// </summary>
    public enum MessageTypes
    {
        KeepAlive,
        Data,
        Multiple,  // Will never be encountered, as the connection will already parsed into separated Data messages
        Result,
        Failure,
        MethodCall,
        Progress
    }

    /// <summary>
    /// Each type maps to its own endpoint in BuildUri.
    /// </summary>
    public enum RequestTypes
    {
        Negotiate,

        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }

    /// <summary>
    /// Transports are tried in this order of preference.
    /// </summary>
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
