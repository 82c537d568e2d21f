/*
 * Builds a signed GET for the logged-in player's leaderboard. On a parsed reply it marks the last
 * call OK, clears the error and refresh flags, and hands the data to UIRankingsLB if one exists; a
 * failure sets the flags the other way and logs. Calls are skipped while logged out or flagged as
 * a cheater. Start fetches once at launch, MyProfile refetches after an email change, and only the
 * launch call may open the welcome-back screen.
 */
using UnityEngine;
using BestHTTP;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using LitJson;

/// <summary>
/// Fetches the leaderboard of the logged in player and hands it to UIRankingsLB.
/// </summary>
public class RankingsMgr : MonoBehaviour
{
	public static readonly ObscuredString RankingsURL = Const.FaasURI + "Rankings";

	public static RankingsMgr Instance = null;

	/// <summary>
	/// Starts true and is cleared only by a successful reply; any failure sets it back.
	/// </summary>
	public bool NeedRefresh = true;
	public bool ConectionErrorDetected = false;

	private bool lastCallOK = false;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		if (MyProfile.Instance.IsLoggedIn())
			GetRankings(RankingsCallType.OnAppLaunch);
	}

	/// <summary>
	/// True once the last call succeeded.
	/// </summary>
	public bool IsRankingsOK()
	{
		return lastCallOK;
	}

	public void GetRankings(RankingsCallType callType)
	{
		if (!MyProfile.Instance.IsLoggedIn() || MyProfile.Instance.IsCheater())
			return;

		string email = MyProfile.Instance.GetLoggedInEmail();
		long timeStamp = Utils.GetTimeStamp();
		// The field names and values are joined in a fixed order with Const.f_serutangis appended,
		// and the MD5 of the result goes in the URL. The raw email is hashed, while the email in
		// the URL is escaped.
		string signatureInput = "user" + email + "timestamp" + timeStamp + Const.f_serutangis;

		string url = RankingsURL;
		// Escaping keeps characters such as "+" or "@" in the email intact in the query string.
		url += "?user=" + Uri.EscapeDataString(email);
		url += "&game_id=" + Const.Game_ID;
		url += "&timestamp=" + timeStamp;
		url += "&signature=" + CryptoUtils.GetMd5Hash(signatureInput);

		HTTPRequest request = new HTTPRequest(new Uri(url), HTTPMethods.Get, delegate(HTTPRequest req, HTTPResponse resp)
		{
			switch (req.State)
			{
				case HTTPRequestStates.Finished:
					if (resp.IsSuccess)
					{
						RankingData data;
						try
						{
							// JsonMapper fills RankingData's fields by matching name and throws on
							// malformed JSON, which is logged as a parse error.
							data = JsonMapper.ToObject<RankingData>(resp.DataAsText);
						}
						catch (Exception e)
						{
							// The email captured when the request was built is logged, even if the
							// login has changed since.
							OnRankingsFailed("Rankings parse error. " + e.Message, email);
							break;
						}
						OnRankingsSuccess(data, callType, email);
					}
					else
					{
						OnRankingsFailed("Rankings Failed. " + resp.Message, email);
					}
					break;
				case HTTPRequestStates.Error:
					OnRankingsFailed(req.Exception != null ? req.Exception.Message : "Connection Error", email);
					break;
				case HTTPRequestStates.Aborted:
					OnRankingsFailed(req.Exception != null ? req.Exception.Message : "Connection Aborted", email);
					break;
				case HTTPRequestStates.ConnectionTimedOut:
					OnRankingsFailed(req.Exception != null ? req.Exception.Message : "Connection Timed Out", email);
					break;
				case HTTPRequestStates.TimedOut:
					OnRankingsFailed(req.Exception != null ? req.Exception.Message : "Timed Out", email);
					break;
			}
		});

		request.CustomCertificateVerifyer = new CustomVerifier();
		request.UseAlternateSSL = true;
		request.Send();
	}

	private void OnRankingsSuccess(RankingData data, RankingsCallType callType, string email)
	{
		lastCallOK = true;
		ConectionErrorDetected = false;
		NeedRefresh = false;

		// Unity's object truth test is false when no leaderboard screen exists or it has been
		// destroyed; the flags and log still update.
		if (UIRankingsLB.Instance)
			UIRankingsLB.Instance.UpdateLBTexts(data);

		Analytics.Log(AnalyticEvents.OnGetRankings_Success,
		              "position:" + data.player_position,
		              "Email:" + email);

		// The welcome-back screen opens only for the launch call, and only when referrals earned
		// something today.
		if (callType == RankingsCallType.OnAppLaunch && data.earned_by_referrals_today > 0)
			UIListener.Instance.ShowWelcomeBackScreen(data.earned_by_referrals_today);
	}

	private void OnRankingsFailed(string errorMsg, string email)
	{
		lastCallOK = false;
		ConectionErrorDetected = true;
		NeedRefresh = true;

		Analytics.Log(AnalyticEvents.OnGetRankings_Fail,
		              "error:" + errorMsg,
		              "Email:" + email);
	}
}
