/*
 * Runs a chain of three server checks, one HTTP GET per step, driven by the status field that
 * Update polls each frame. A successful status check that does not report maintenance leads to the
 * link check. Either link result then leads to the version check. Each request sets an in-progress
 * status before sending, and its callback stores the outcome. A maintenance reply or a newer
 * server version shows a blocking screen through UIListener. Any failure leaves a *_Fail status
 * that Update has no case for, so the chain stops there.
 */
using UnityEngine;

using BestHTTP;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/*
    handle Sanity Check
     - when entering app, check
*/
public class SanityCheckMgr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one is kept.
    /// </summary>
    public static SanityCheckMgr Instance = null;

    /// <summary>
    /// Only Offline, CheckStatus_Success_StatusOnline and the two link-success values make Update
    /// start a request. Every other value leaves Update idle.
    /// </summary>
    private SanityCheckType status;

    /// <summary>
    /// These three endpoints answer the status, link and version queries in turn.
    /// </summary>
    public static readonly ObscuredString VersionURL = "https://www.sanitycheck.example/sanitycheck_version/gatcha_android";
    public static readonly ObscuredString StatusURL = "https://www.sanitycheck.example/sanitycheck_status/gatcha_android";
    public static readonly ObscuredString LinkURL = "https://www.sanitycheck.example/sanitycheck_link/gatcha_android";

    [SerializeField] private ObscuredBool debug = true;
    /// <summary>
    /// Holds the raw body of the last successful version response.
    /// </summary>
    private ObscuredString serverStr = string.Empty;
    public ObscuredString LinkStr { get { return linkStr; } }
    /// <summary>
    /// Holds the body of the link response; an empty body is read as no link.
    /// </summary>
    private ObscuredString linkStr = string.Empty;

    void Awake()
    {
        Instance = this;
    }

    private void Update()
    {
        // Each case starts a request that first sets an in-progress status, so each step fires
        // once rather than every frame.
        switch (status)
        {
            // unknown, need to check server status
            case SanityCheckType.Offline:
                CheckStatus();
            break;
            // wait until server is online
            case SanityCheckType.CheckStatus_Success_StatusOnline:
                 CheckLink();
            break;
            // check if there's new version
            case SanityCheckType.CheckLink_Success_HasLink:
            case SanityCheckType.CheckLink_Success_NoLink:
                CheckForNewVersion();
            break;
        }
    }

    #region Check status
    private void CheckStatus()
    {
        // A successful reply whose body is exactly "0" means maintenance. Any other body,
        // including "0" with trailing whitespace, counts as online.
        HTTPRequest request = new HTTPRequest(new System.Uri(StatusURL), HTTPMethods.Get, (req, resp) =>
        {
            switch (req.State)
            {
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        if (resp.DataAsText == "0")
                        {
                            // Showing the maintenance screen together with an offline status ends
                            // the chain here, since Update has no case for that status.
                            UIListener.Instance.ShowUnderMaintenanceScreen();
                            status = SanityCheckType.CheckStatus_Success_StatusOffline;
                        }
                        else
                        {
                            status = SanityCheckType.CheckStatus_Success_StatusOnline;
                        }
                    }
                    else
                    {
                        // A finished request with a non-success HTTP status is treated the same as
                        // a transport failure.
                        status = SanityCheckType.CheckStatus_Fail;
                    }

                break;

                // Error, abort and both timeout states all end in CheckStatus_Fail. Update never
                // retries from there.
                case HTTPRequestStates.Error:
                    status = SanityCheckType.CheckStatus_Fail;
                break;

                case HTTPRequestStates.Aborted:
                    status = SanityCheckType.CheckStatus_Fail;
                break;

                case HTTPRequestStates.ConnectionTimedOut:
                    status = SanityCheckType.CheckStatus_Fail;
                break;

                case HTTPRequestStates.TimedOut:
                    status = SanityCheckType.CheckStatus_Fail;
                break;
            }
        });
        // Set before Send so the next frame's Update no longer matches Offline and starts no
        // second request. The callback later replaces this value.
        status = SanityCheckType.CheckStatus_InProgress;
        request.Send();
    }
    #endregion
    #region Check version
    private void CheckForNewVersion()
    {
        HTTPRequest request = new HTTPRequest(new System.Uri(VersionURL), HTTPMethods.Get, (req, resp) =>
        {
            switch (req.State)
            {
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        serverStr = resp.DataAsText;
                        // The versions are parsed as numbers only when the two strings differ.
                        if (serverStr != Utils.GetAppVersion())
                        {
                            float currentVersion = 0, serverVersion = 0;
                            // The TryParse branches are empty, so a version string that does not
                            // parse counts as 0.
                            if(!float.TryParse(Utils.GetAppVersion(), out currentVersion))
                            {
                            }
                            if(!float.TryParse(serverStr, out serverVersion))
                            {
                            }

                            // For example, an app version of "1.5" and a server version of "1.6"
                            // show the new-version screen and set VersionMismatch. A server
                            // version of "1.4" sets VersionOK.
                            if (currentVersion < serverVersion)
                            {
                                UIListener.Instance.ShowNewVersionScreen();
                                status = SanityCheckType.CheckVersion_Success_VersionMismatch;
                            }
                            else
                            {
                                status = SanityCheckType.CheckVersion_Success_VersionOK;
                            }
                        }
                    }
                    else
                    {
                        // A non-success HTTP status gives CheckVersion_Fail, the same as a
                        // transport failure.
                        status = SanityCheckType.CheckVersion_Fail;
                    }

                break;

                case HTTPRequestStates.Error:
                    status = SanityCheckType.CheckVersion_Fail;
                break;

                case HTTPRequestStates.Aborted:
                    status = SanityCheckType.CheckVersion_Fail;
                break;

                case HTTPRequestStates.ConnectionTimedOut:
                    status = SanityCheckType.CheckVersion_Fail;
                break;

                case HTTPRequestStates.TimedOut:
                    status = SanityCheckType.CheckVersion_Fail;
                break;
            }
        });
        // Set before Send so the link-success cases in Update do not fire a second version
        // request.
        status = SanityCheckType.CheckVersion_InProgress;
        request.Send();
    }
    #endregion
    #region Check link
    private void CheckLink()
    {
        HTTPRequest request = new HTTPRequest(new System.Uri(LinkURL), HTTPMethods.Get, (req, resp) =>
        {
            switch (req.State)
            {
                case HTTPRequestStates.Finished:
                    if (resp.IsSuccess)
                    {
                        // The body is stored even when empty, so LinkStr is empty whenever the
                        // server sent no link.
                        linkStr = resp.DataAsText;
                        // Both the HasLink and NoLink outcomes lead Update to the version check;
                        // they differ only in what LinkStr holds.
                        if(linkStr != string.Empty)
                        {
                            status = SanityCheckType.CheckLink_Success_HasLink;
                        }
                        else
                        {
                            status = SanityCheckType.CheckLink_Success_NoLink;
                        }
                    }
                    else
                    {
                        status = SanityCheckType.CheckLink_Fail;
                    }

                break;

                case HTTPRequestStates.Error:
                    status = SanityCheckType.CheckLink_Fail;
                break;

                case HTTPRequestStates.Aborted:
                    status = SanityCheckType.CheckLink_Fail;
                break;

                case HTTPRequestStates.ConnectionTimedOut:
                    status = SanityCheckType.CheckLink_Fail;
                break;

                case HTTPRequestStates.TimedOut:
                    status = SanityCheckType.CheckLink_Fail;
                break;
            }
        });
        // Set before Send so StatusOnline no longer matches in Update while the request is in
        // flight.
        status = SanityCheckType.CheckLink_InProgress;
        request.Send();
    }
    #endregion
}
