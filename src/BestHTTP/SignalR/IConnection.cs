/*
 * Defines the interface a SignalR transport calls back into. Transports report messages, start,
 * reconnect, abort and errors through it. They also use it to build request URIs, prepare HTTP
 * requests and parse responses. The delegates after it give the signatures for connection events
 * and request preparation.
 */
using BestHTTP.SignalR.JsonEncoders;
using BestHTTP.SignalR.Messages;
using BestHTTP.SignalR.Transports;
using System;

namespace BestHTTP.SignalR
{
    public interface IConnection
    {
        NegotiationData NegotiationResult { get; }

        IJsonEncoder JsonEncoder { get; set; }

        void OnMessage(IServerMessage msg);
        void TransportStarted();
        void TransportReconnected();
        void TransportAborted();
        void Error(string reason);

        Uri BuildUri(RequestTypes type);
        Uri BuildUri(RequestTypes type, TransportBase transport);
        HTTPRequest PrepareRequest(BestHTTP.HTTPRequest req, RequestTypes type);
        string ParseResponse(string responseStr);
    }

    public delegate void OnConnectedDelegate(Connection connection);
    public delegate void OnClosedDelegate(Connection connection);

    /// <summary>
    /// This OnErrorDelegate shares its name with the one in BestHTTP.ServerSentEvents, but lives in
    /// BestHTTP.SignalR and takes a Connection.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);

    public delegate void OnNonHubMessageDelegate(Connection connection, object data);

    /// <summary>
    /// Passes both the old and the new state, so a handler can react to one particular transition.
    /// </summary>
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);

    /// <summary>
    /// Called before a http request gets sent. The user here can set prepare the request add headers, etc.
    /// </summary>
    public delegate void OnPrepareRequestDelegate(Connection connection, BestHTTP.HTTPRequest req, RequestTypes type);
}
