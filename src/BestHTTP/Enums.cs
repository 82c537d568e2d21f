/*
 * Lists the HTTP methods, stored in a byte, and the supported protocols.
 */
namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }

    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    }
}
