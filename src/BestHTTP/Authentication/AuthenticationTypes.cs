namespace BestHTTP.Authentication
{
    /// <summary>
    /// Known authentication types.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown means no supported scheme was recognized.
        /// </summary>
        Unknown,
        Basic,
        Digest
    }
}
