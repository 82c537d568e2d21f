namespace BestHTTP.Forms
{
    /// <summary>
    /// Specify how a <see cref="BestHTTP.Forms.HTTPForm"/> should be rendered into the Request's Upload stream.
    /// </summary>
    public enum HTTPFormUsage
    {
        /// <summary>
        /// In this mode the plugin will use a simple algorithm to determine the appropiate form type. If it find anything other Fields, or FormData then the stream will be parsed.and <see cref="BestHTTP.Forms.HTTPFormUsage.UrlEncoded"/> will be used, else <see cref="HTTPFormUsage.Multipart"/> usage will be selected.
        /// </summary>
        Automatic,

        /// <summary>
        /// In this mode the <see cref="BestHTTP.Forms.HTTPForm.UrlEncodedFormFields"/> *strategy* will be used. More info: https://en.wikipedia.org/wiki/Percent-encoding
        /// </summary>
        UrlEncoded,

        /// <summary>
        /// In this mode the <see cref="BestHTTP.Forms.HTTPForm.MultipartFormFields"/> *strategy* will be used. More info: https://en.wikipedia.org/wiki/MIME#Form-Data
        /// </summary>
        Multipart,

        /// <summary>
        /// In this mode <see cref="BestHTTP.Forms.HTTPForm.Unity"/> strategy will be used. Its basicly a wrapper around UnityEngine.WWWForm class.
        /// </summary>
        Unity
    }
}
