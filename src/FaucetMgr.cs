/*
 * Talks to a remote payment service for the logged-in user in two steps: CheckUser sends a signed
 * GET that validates the account and syncs the ticket and wait-time counters, and Payment sends a
 * signed form POST for a reward amount. Both requests run asynchronously through BestHTTP. Their
 * callbacks parse a JSON reply, send good data through TrySynchData into MyProfile, and send every
 * failure through ShowErrorPopup. The shared status field drives the flow: CanSendPaymentRequest
 * accepts a payment only after a successful check or a finished payment, and a blacklist or parse
 * failure sets Blocked. The static signatureInput string is rebuilt from empty before each
 * request.
 */
using UnityEngine;
using BestHTTP;
using System;
using System.Text;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// Singleton assigned in Awake, so other components reach it through Instance only after this
/// object has woken.
/// </summary>
public class FaucetMgr : MonoBehaviour 
{
	/// <summary>
	/// Both endpoints share the base URI; CheckUser appends a query string to CheckUserURL, while
	/// Payment posts form fields to PaymentURL unchanged.
	/// </summary>
	public static readonly ObscuredString PaymentURL = Const.FaasURI + "Payment";
	public static readonly ObscuredString CheckUserURL = Const.FaasURI + "CheckUser";

	public static FaucetMgr Instance = null;
	public ObscuredBool debug;
	/// <summary>
	/// Set to an InProgress value right after each Send and overwritten by the request callback;
	/// Blocked stays until a later CheckUser call replaces it.
	/// </summary>
	private FaucetConnectionStatus status;
	/// <summary>
	/// Static and shared by both request builders, which each reset it to empty before appending
	/// their key/value pairs.
	/// </summary>
	private static ObscuredString signatureInput;
	public FaucetConnectionStatus Status
	{
		get {return status; }
	}
	/// <summary>
	/// Regenerated by RefreshEntropy before every payment and used both as a form field and inside
	/// the signed string, so the two always carry the same value.
	/// </summary>
	private ObscuredString uniqueId;
	
	/// <summary>
	/// Shown by ShowLastErrorPopup when no error has been recorded yet; every ShowErrorPopup call
	/// replaces it.
	/// </summary>
	private ObscuredString lastErrorMsg = "F--";
	
	void Awake() 
	{
		FaucetMgr.Instance = this;
	}

	public ObscuredBool IsFaucetConnectionBlocked()
	{
		return status == FaucetConnectionStatus.Blocked;
	}

	public ObscuredBool IsFaucetConnectionInProgress()
	{
		return status == FaucetConnectionStatus.Payment_InProgress || status == FaucetConnectionStatus.CheckUser_InProgress;
	}
	
	/// <summary>
	/// Allows a payment only when the last finished step was a successful user check, a successful
	/// payment or an HTTP-level payment failure; Blocked, either InProgress value and
	/// CheckUser_Failed all return false.
	/// </summary>
	public ObscuredBool CanSendPaymentRequest()
	{
		if (IsFaucetConnectionBlocked() || (
			status != FaucetConnectionStatus.CheckUser_Success &&
			status != FaucetConnectionStatus.Payment_Success && 
			status != FaucetConnectionStatus.Payment_Failed) || 
			status == FaucetConnectionStatus.Payment_InProgress)
			return false;
		
		return true;
	}
	
	public void ShowLastErrorPopup()
	{
		UIListener.Instance.ShowFaucetFAILScreen(lastErrorMsg);
	}
	
	/// <summary>
	/// Picks the maintenance screen when the message equals the server's maintenance constant,
	/// otherwise the generic failure screen, then logs the given event with the currency and email.
	/// </summary>
	public void ShowErrorPopup(string errorMsg, AnalyticEvents analyticEvent)
	{
		// Keep track that payment was not OK
		lastErrorMsg = errorMsg;
		if (lastErrorMsg == Const.SERVERERROR_UnderMaintenance)
		{
			UIListener.Instance.ShowUnderMaintenanceScreen();
		}
		else
		{
			UIListener.Instance.ShowFaucetFAILScreen(errorMsg);
		}
		
		Analytics.Log(analyticEvent, 
		              "amount:"+MyProfile.Instance.GetCurrency()	,
		              "error:"+lastErrorMsg													,
		              "Email:"+MyProfile.Instance.GetLoggedInEmail()
		              );
	}
	
	/// <summary>
	/// Reduces four bytes from the cryptographic RNG modulo 99999 to a number in 0..99998, then
	/// concatenates app version, that number and the current timestamp; for example, bytes reading
	/// as 123456 give seed 23457.
	/// </summary>
	private void RefreshEntropy()
	{
		byte[] randomBytes = new byte[4];
		using (System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
		{
			rng.GetBytes(randomBytes);
		}
		ObscuredInt seed = (int)(BitConverter.ToUInt32(randomBytes, 0) % 99999);
		uniqueId = Utils.GetAppVersion() + seed + Utils.GetTimeStamp();
	}

	/// <summary>
	/// Pushes the server's device counters into MyProfile. A null string keeps the local ticket
	/// count or means no wait, while a non-null string that is not an integer sets Blocked, shows
	/// the error and returns false; for example, "3" and null sync three tickets with zero wait,
	/// but "3x" blocks.
	/// </summary>
	public ObscuredBool TrySynchData(string ticketsRemainingDeviceStr, string timeRemainingDeviceStr, string errorMsgStr)
	{
		int ticketsRemaining = MyProfile.Instance.GetTicketsCount();
		// Could be null for Old Addons: the device keeps its own count.
		if (ticketsRemainingDeviceStr != null && !Int32.TryParse(ticketsRemainingDeviceStr, out ticketsRemaining))
		{
			status = FaucetConnectionStatus.Blocked;
			ShowErrorPopup(errorMsgStr, AnalyticEvents.OnSynchData_Fail);
			return false;
		}
		
		int waitTimeInSec = Const.LockedWaitTimeInSec;
		if (timeRemainingDeviceStr == null) // Could be null for Old Addons.
		{
			waitTimeInSec = 0;
		}
		else if (!int.TryParse(timeRemainingDeviceStr, out waitTimeInSec))
		{
			status = FaucetConnectionStatus.Blocked;
			ShowErrorPopup(errorMsgStr, AnalyticEvents.OnSynchData_Fail);
			return false;
		}
		// Synch data.
		MyProfile.Instance.SynchUserData(waitTimeInSec, ticketsRemaining);

		return true; 
	}

	/// <summary>
	/// Returns silently for users flagged as cheaters or logged out. Otherwise it signs user,
	/// device id and timestamp, sends them with referrer and game id, and marks the check in
	/// progress once sent.
	/// </summary>
	public void CheckUser()
	{
		if(MyProfile.Instance.IsCheater())
			return;

		if (!MyProfile.Instance.IsLoggedIn())
			return;

		ObscuredString url = CheckUserURL;
		long timeStamp = Utils.GetTimeStamp();
		// Key names and their order here must match what the signature covers; the email is
		// escaped only in the URL, not in the signed string.
		signatureInput = string.Empty;
		signatureInput += "user" + MyProfile.Instance.GetLoggedInEmail().ToString();
		signatureInput += "device_id" + SystemInfo.deviceUniqueIdentifier;
		signatureInput += "timestamp" + timeStamp;
		signatureInput += Const.f_serutangis;
		
		url += "?user=" + Uri.EscapeDataString(MyProfile.Instance.GetLoggedInEmail().ToString());
		url += "&device_id=" + SystemInfo.deviceUniqueIdentifier;
		url += "&ref=" + MyProfile.Instance.GetReferrer();
		url += "&game_id=" + Const.Game_ID;
		url += "&timestamp=" + timeStamp;
		url += "&signature=" + CryptoUtils.GetMd5Hash(signatureInput);

		// Runs when the request ends. Transport errors and unsuccessful HTTP responses set
		// CheckUser_Failed rather than Blocked, and each shows a fallback message when the request
		// carries no exception.
		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, delegate(HTTPRequest req, HTTPResponse resp) 
        {			
			switch (req.State)
	    	{
		        case HTTPRequestStates.Finished:
					if (resp.IsSuccess)
		            {
						JsonReader reader = new JsonReader(resp.DataAsText);
						Dictionary<string, object> data = JsonMapper.ToObject<Dictionary<string, object>>(reader);
						ObscuredString referral = string.Empty;
						ObscuredString fbLink = string.Empty;
						ObscuredString ticketsRemainingDeviceStr = string.Empty;
						ObscuredString timeRemainingDeviceStr = string.Empty;
						ObscuredString blackListStr = string.Empty;
						ObscuredString errorMsgStr = string.Empty;
						ObscuredBool parseOk = true;
						// error_description is tried only when error_message is absent; parseOk
						// stays true only if all six values are present.
						if (!Utils.ParseResponseParam(data, "error_message", out errorMsgStr) && !Utils.ParseResponseParam(data, "error_description", out errorMsgStr))
							parseOk = false;
						if (!Utils.ParseResponseParam(data, "blacklist", out blackListStr))
							parseOk = false;
						if (!Utils.ParseResponseParam(data, "fb_link", out fbLink))
							parseOk = false;
						if (!Utils.ParseResponseParam(data, "ref_code", out referral))
							parseOk = false;
						if (!Utils.ParseResponseParam(data, "tickets_remaining_device", out ticketsRemainingDeviceStr))
							parseOk = false;
						if (!Utils.ParseResponseParam(data, "time_remaining_device", out timeRemainingDeviceStr))
							parseOk = false;
						
						// A missing key or any blacklist value other than "0" blocks the
						// connection and disables the offerwall.
						if (parseOk && blackListStr == "0")
						{
							// On a sync failure TrySynchData has already set Blocked and shown the
							// error, so the callback just stops here.
							if (!TrySynchData(ticketsRemainingDeviceStr, timeRemainingDeviceStr, errorMsgStr))
								return;

							MyProfile.Instance.SetReferral(referral);
							MyProfile.Instance.SetFbLink(fbLink);
                            status = FaucetConnectionStatus.CheckUser_Success;
							Analytics.Log(AnalyticEvents.OnCheckUser_Success, 
							              "amount:"+MyProfile.Instance.GetCurrency()													,
							              "Email:"+MyProfile.Instance.GetLoggedInEmail()
							              );
                            // Runs only after status is CheckUser_Success, so any payment it
                            // triggers passes CanSendPaymentRequest.
                            UIListener.Instance.CheckAutoClaim();
						}
						else
						{
							status = FaucetConnectionStatus.Blocked;
							ShowErrorPopup(errorMsgStr, AnalyticEvents.OnCheckUser_Fail);
							MyProfile.Instance.SetCanShowOfferwall(false);
						}
		            }
		            else
		            {
						status = FaucetConnectionStatus.CheckUser_Failed;
						ShowErrorPopup("Check User Failed. " + resp.Message, AnalyticEvents.OnCheckUser_Fail);
						
		            }
		            break;

		        // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
		        case HTTPRequestStates.Error:
						status = FaucetConnectionStatus.CheckUser_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check Your Connection (Connection Error)"), AnalyticEvents.OnCheckUser_Fail);
		            break;

		        // The request aborted, initiated by the user.
		        case HTTPRequestStates.Aborted:
						status = FaucetConnectionStatus.CheckUser_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Connection Aborted)"), AnalyticEvents.OnCheckUser_Fail);
		            break;

		        // Connecting to the server is timed out.
		        case HTTPRequestStates.ConnectionTimedOut:
						status = FaucetConnectionStatus.CheckUser_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Connection Timed Out)"), AnalyticEvents.OnCheckUser_Fail);
		            break;

		        // The request didn't finished in the given time.
		        case HTTPRequestStates.TimedOut:
						status = FaucetConnectionStatus.CheckUser_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Timed Out)"), AnalyticEvents.OnCheckUser_Fail);
					break;
	    		}
		});
	
		request.FormUsage = BestHTTP.Forms.HTTPFormUsage.UrlEncoded;
		request.CustomCertificateVerifyer = new CustomVerifier();
		request.UseAlternateSSL = true; // Ensure you have implemented [CustomVerifier] class.
	 	request.Send();
		// This assignment follows Send; a callback that completed before it would have its status
		// overwritten with InProgress.
		status = FaucetConnectionStatus.CheckUser_InProgress;
	}

	/// <summary>
	/// Needs a prior check or payment that left status in a payable state; otherwise it shows the
	/// stored error again. The callback is attached first, then the fields are signed and added
	/// before Send.
	/// </summary>
	public void Payment(ObscuredDouble reward)
	{
		if(MyProfile.Instance.IsCheater())
			return;

		if (!MyProfile.Instance.IsLoggedIn())
			return;

		if (!CanSendPaymentRequest())
		{
			ShowLastErrorPopup();
			return;
		}
		HTTPRequest request = new HTTPRequest(new Uri(PaymentURL), HTTPMethods.Post, delegate(HTTPRequest req, HTTPResponse resp) 
        {			
			switch (req.State)
	    	{
		        case HTTPRequestStates.Finished:
					if (resp.IsSuccess)
		            {
							JsonReader reader = new JsonReader(resp.DataAsText);
							Dictionary<string, object> data = JsonMapper.ToObject<Dictionary<string, object>>(reader);
							ObscuredString errorCodeStr = "0";
							ObscuredString errorMsgStr = string.Empty;
							ObscuredString referral = string.Empty;
							ObscuredString referralCodeStr = string.Empty;
							ObscuredString blackListStr = string.Empty;
							ObscuredString fbLink = string.Empty;
							ObscuredString statusStr = string.Empty;
							ObscuredString ticketsRemainingDeviceStr = string.Empty;
							ObscuredString timeRemainingDeviceStr = string.Empty;
							ObscuredBool parseOk = true;

							// Only success, blacklist and one of the two error keys are required;
							// the remaining keys are read when present.
							if (!Utils.ParseResponseParam(data, "success", out errorCodeStr))
								parseOk = false;
							if (!Utils.ParseResponseParam(data, "error_message", out errorMsgStr) && !Utils.ParseResponseParam(data, "error_description", out errorMsgStr))
								parseOk = false;
							// NOTE: No need to check as value may not be returned.
							if (!Utils.ParseResponseParam(data, "referal", out referral)) {}
							if (!Utils.ParseResponseParam(data, "blacklist", out blackListStr))
								parseOk = false;
							if (!Utils.ParseResponseParam(data, "fb_link", out fbLink)) {}
							if (!Utils.ParseResponseParam(data, "status", out statusStr)) {}
							if (!Utils.ParseResponseParam(data, "ref_code", out referralCodeStr)) {}
							if (!Utils.ParseResponseParam(data, "tickets_remaining_device", out ticketsRemainingDeviceStr)) {}
							if (!Utils.ParseResponseParam(data, "time_remaining_device", out timeRemainingDeviceStr)) {}

							// Pays when success is anything but "0" and blacklist is exactly "0";
							// for example, success "1" with blacklist "0" succeeds, while success
							// "0" goes to the Blocked branch.
							if (parseOk && (errorCodeStr != 0.ToString()) && (blackListStr == "0"))
							{
								if (!TrySynchData(ticketsRemainingDeviceStr, timeRemainingDeviceStr, errorMsgStr))
									return;
		
								// The referral stored here is the ref_code value.
								MyProfile.Instance.SetReferral(referralCodeStr);
								MyProfile.Instance.SetFbLink(fbLink);
								
								status = FaucetConnectionStatus.Payment_Success;
								UIListener.Instance.ShowTransactionOKScreen(MyProfile.Instance.GetCurrency(), MyProfile.Instance.GetLoggedInEmail());
								MyProfile.Instance.SetCanShowOfferwall(true);
								// Rankings are flagged for reload after each successful payment.
								RankingsMgr.Instance.NeedRefresh = true;
								Analytics.Log(AnalyticEvents.OnPayment_Success, 
								              "amount:"+MyProfile.Instance.GetCurrency()												,
								              "status:"+statusStr														    ,
									          "Email:"+MyProfile.Instance.GetLoggedInEmail()
								              );
							}
							else
							{
								// A refused payment still syncs the counters first; only if that
								// works is status set to Blocked, which stops further payments
								// until CheckUser runs again.
								if (!TrySynchData(ticketsRemainingDeviceStr, timeRemainingDeviceStr, errorMsgStr))
									return;

								status = FaucetConnectionStatus.Blocked;
								ShowErrorPopup(errorMsgStr, AnalyticEvents.OnPayment_Fail);
								MyProfile.Instance.SetCanShowOfferwall(false);
							}
		            }
		            else
		            {
						// Payment_Failed is still accepted by CanSendPaymentRequest, so an
						// HTTP-level failure can be retried without a new check.
						status = FaucetConnectionStatus.Payment_Failed;
						ShowErrorPopup("Payment Failed. " + resp.Message, AnalyticEvents.OnPayment_Fail);
					}
		            break;

		        // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
		        case HTTPRequestStates.Error:
						status = FaucetConnectionStatus.Payment_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Connection Error)"), AnalyticEvents.OnPayment_Fail);
		            break;

		        // The request aborted, initiated by the user.
		        case HTTPRequestStates.Aborted:
						status = FaucetConnectionStatus.Payment_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Connection Aborted)"), AnalyticEvents.OnPayment_Fail);
		            break;

		        // Connecting to the server is timed out.
		        case HTTPRequestStates.ConnectionTimedOut:
						status = FaucetConnectionStatus.Payment_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Connection Timed Out)"), AnalyticEvents.OnPayment_Fail);
		            break;

		        // The request didn't finished in the given time.
		        case HTTPRequestStates.TimedOut:
						status = FaucetConnectionStatus.Payment_Failed;
						ShowErrorPopup((req.Exception != null ? req.Exception.Message : "Please Check your Connection (Timed Out)"), AnalyticEvents.OnPayment_Fail);
					break;
	    		}
		});
		// Must run before the signed string is built so that uniqueId in the signature matches the
		// unique_id field.
		RefreshEntropy();
		signatureInput = string.Empty;
		signatureInput += "user" + MyProfile.Instance.GetLoggedInEmail().ToString();
		// The concatenation and the amount field both use reward's default string form, so the
		// signed and sent amounts match.
		signatureInput += "amount" + reward;
		signatureInput += "device_id" + SystemInfo.deviceUniqueIdentifier;
		signatureInput += "unique_id" + uniqueId;
		signatureInput += Const.f_serutangis;
		
		request.AddField("user", MyProfile.Instance.GetLoggedInEmail().ToString());
		request.AddField("amount", reward.ToString());
		request.AddField("device_id", SystemInfo.deviceUniqueIdentifier);
		request.AddField("unique_id", uniqueId);
		request.AddField("signature", CryptoUtils.GetMd5Hash(signatureInput));
		// version and game_id are sent but are not part of the signed string.
		request.AddField("version", SystemInfo.operatingSystem);
		request.AddField("game_id", Const.Game_ID);
		request.FormUsage = BestHTTP.Forms.HTTPFormUsage.UrlEncoded;
		request.CustomCertificateVerifyer = new CustomVerifier();
		request.UseAlternateSSL = true; // Ensure you have implemented [CustomVerifier] class.
	 	request.Send();
		status = FaucetConnectionStatus.Payment_InProgress;
	}
}
