using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Authentication
{
    /// <summary>
    /// Plugs authentication into a SignalR connection; it must raise exactly one of the two events
    /// to continue or abort.
    /// </summary>
    public interface IAuthenticationProvider
    {
        event OnAuthenticationSuccededDelegate OnAuthenticationSucceded;
        event OnAuthenticationFailedDelegate OnAuthenticationFailed;

        /// <summary>
        /// Returns true if the authentication should happen before the negotiation request.
        /// </summary>
        bool IsPreAuthRequired { get; }

        /// <summary>
        /// Start pre-authentication if it's needed (negotiation not yet performed). Otherwise StartConnection() will called.
        /// </summary>
        void StartAuthentication();
        /// <summary>
        /// Called for every request type so that credentials such as headers or cookies are
        /// attached each time.
        /// </summary>
        void PrepareRequest(BestHTTP.HTTPRequest request, RequestTypes type);
    }

    public delegate void OnAuthenticationSuccededDelegate(IAuthenticationProvider provider);
    /// <summary>
    /// The reason text is passed on to the connection's error handling.
    /// </summary>
    public delegate void OnAuthenticationFailedDelegate(IAuthenticationProvider provider, string reason);
}
