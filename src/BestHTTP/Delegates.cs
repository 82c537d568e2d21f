/*
 * Callback signatures for an HTTPRequest's redirects, progress and completion.
 */
using System;

namespace BestHTTP
{
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);

    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    /// <summary>
    /// Upload progress uses long counts, while download progress uses int.
    /// </summary>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
