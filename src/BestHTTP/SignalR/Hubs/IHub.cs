/*
 * Defines what a SignalR hub offers its connection: sending client messages, checking sent message
 * ids, closing, and receiving method calls and server messages. Two delegates give signatures for
 * server-invoked methods.
 */
using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    public interface IHub
    {
        Connection Connection { get; set; }

        void Call(BestHTTP.SignalR.Messages.ClientMessage msg);
        bool HasSentMessageId(ulong id);
        void Close();

        void OnMethod(BestHTTP.SignalR.Messages.MethodCallMessage msg);
        void OnMessage(BestHTTP.SignalR.Messages.IServerMessage msg);
    }

    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
    public delegate void OnMethodCallCallbackDelegate(Hub hub, MethodCallMessage methodCall);
}
