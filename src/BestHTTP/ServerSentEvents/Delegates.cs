/*
 * Callback signatures for an EventSource; each takes the source first, and messages, errors and
 * state changes add their own arguments.
 */
namespace BestHTTP.ServerSentEvents
{
    public delegate void OnErrorDelegate(EventSource eventSource, string error);

    public delegate void OnEventDelegate(EventSource eventSource, Message message);

    public delegate void OnGeneralEventDelegate(EventSource eventSource);

    public delegate void OnMessageDelegate(EventSource eventSource, Message message);

    /// <summary>
    /// Returning false stops reconnection, as the Retrying state describes.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);

    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
}
