/*
 * Holds the player's state in one singleton. Awake loads the persisted values from PlayerPrefs,
 * and each persisted setter writes its key and calls Save at once. The current reward and the
 * session spin count stay in memory and start at zero on each run. Start has FaucetMgr check a
 * stored login and starts the obscured-type cheat detector. Reports that may arrive off the main
 * thread only set fields; Update then turns them into PlayerPrefs writes and screens on the main
 * thread, where Unity's API has to be used.
 */
using UnityEngine;
using System;
using System.Threading;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// The player's profile: login, tickets and lock, current reward, lucky meter and flags, kept in
/// PlayerPrefs (the current reward and the session's spins live in memory only).
/// </summary>
public class MyProfile : MonoBehaviour
{
	public static MyProfile Instance = null;

	#region Keys
	private const string EmailKey = "email";
	private const string CheaterKey = "cheater";
	private const string TicketsKey = "tickets";
	private const string LockEndKey = "lockEnd";
	private const string ClaimCountKey = "claimCount";
	private const string LuckyMeterKey = "luckyMeter";
	private const string RatePopupKey = "ratePopupShown";
	private const string ReferralKey = "referral";
	private const string FbLinkKey = "fbLink";
	private const string ReferrerKey = "referrer";
	private const string OfferwallKey = "canShowOfferwall";
	#endregion

	#region Fields
	private ObscuredString email;
	/// <summary>
	/// The fields are volatile because the detector callback writes them, while Update reads them
	/// every frame.
	/// </summary>
	private volatile bool isCheater;
	private volatile bool cheatPending;
	private ObscuredInt tickets;
	private DateTime lockEndUtc;
	private ObscuredInt spinsCountInSession = 0;
	private ObscuredDouble currency = 0;
	private ObscuredInt claimCount;
	private ObscuredInt luckyMeterTenths;
	private ObscuredString referral;
	private ObscuredString fbLink;

	/// <summary>
	/// -1 means nothing is pending; any value of 0 or more is an error code waiting to be shown.
	/// </summary>
	private int pendingProxyErrorId = -1;
	#endregion

	#region MonoBehaviour
	void Awake()
	{
		Instance = this;

		email = PlayerPrefs.GetString(EmailKey, string.Empty);
		isCheater = PlayerPrefs.GetInt(CheaterKey, 0) == 1;
		// On a first run there is no stored value, so the player starts with a full MaxTickets.
		tickets = PlayerPrefs.GetInt(TicketsKey, Const.MaxTickets);
		long lockEnd;
		// The lock end is stored as the string form of DateTime.ToBinary. The default "0" or an
		// unparsable value gives year 1, so GetRemainingTimeLocked reports zero.
		lockEndUtc = long.TryParse(PlayerPrefs.GetString(LockEndKey, "0"), out lockEnd) ? DateTime.FromBinary(lockEnd) : DateTime.MinValue;
		claimCount = PlayerPrefs.GetInt(ClaimCountKey, 0);
		luckyMeterTenths = PlayerPrefs.GetInt(LuckyMeterKey, 0);
		referral = PlayerPrefs.GetString(ReferralKey, string.Empty);
		fbLink = PlayerPrefs.GetString(FbLinkKey, string.Empty);
	}

	void Start()
	{
		// A non-empty stored email counts as logged in, and only then is the faucet user checked.
		if (IsLoggedIn())
			FaucetMgr.Instance.CheckUser();

		ObscuredCheatingDetector.StartDetection(OnCheaterDetected);
	}

	/// <summary>
	/// Reports from other threads (TLS checks, detector) are shown here, on the main thread.
	/// </summary>
	void Update()
	{
		if (cheatPending)
		{
			// The flag is cleared before acting so the screen opens once. The persisted cheater
			// flag makes the next Awake start with isCheater true.
			cheatPending = false;
			PlayerPrefs.SetInt(CheaterKey, 1);
			PlayerPrefs.Save();
			Analytics.Log(AnalyticEvents.OnObscuredTypeCheatingDetected);
			UIListener.Instance.ShowAntiCheatScreen();
		}

		// Exchange reads the pending code and resets it in one atomic step, so a report that
		// arrives at the same moment is not lost. For example, reports 3 and then 7 within one
		// frame open a single screen with 7.
		int errorId = Interlocked.Exchange(ref pendingProxyErrorId, -1);
		if (errorId >= 0)
			UIListener.Instance.ShowAntiProxyScreen(errorId);
	}
	#endregion

	#region Login
	public bool IsLoggedIn()
	{
		return !string.IsNullOrEmpty(email);
	}

	public ObscuredString GetLoggedInEmail()
	{
		return email;
	}

	public void SetLoggedInEmail(ObscuredString newEmail)
	{
		// A null argument becomes empty, which IsLoggedIn treats as logged out. ReferenceEquals
		// tests for a real null without going through ObscuredString's equality operators.
		email = object.ReferenceEquals(newEmail, null) ? string.Empty : (string)newEmail;
		PlayerPrefs.SetString(EmailKey, email);
		PlayerPrefs.Save();

		// Changing the email rechecks the faucet user and refetches rankings. GetRankings itself
		// returns early when the email is empty.
		FaucetMgr.Instance.CheckUser();
		RankingsMgr.Instance.GetRankings(RankingsCallType.OnEmailChanged);
	}
	#endregion

	#region Anti cheat / proxy
	public bool IsCheater()
	{
		return isCheater;
	}

	private void OnCheaterDetected()
	{
		isCheater = true;
		cheatPending = true;
	}

	/// <summary>
	/// Callable from any thread; the anti-proxy screen shows on the next frame, once for the
	/// reports that came in meanwhile (with the latest code).
	/// </summary>
	public void ProxyDetectedThreadSafe(int errorId)
	{
		Interlocked.Exchange(ref pendingProxyErrorId, errorId);
	}
	#endregion

	#region Tickets and lock
	public ObscuredInt GetTicketsCount()
	{
		return tickets;
	}

	public void ResetTicketsCount(SynchType synchType)
	{
		tickets = Const.MaxTickets;
		PlayerPrefs.SetInt(TicketsKey, tickets);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Takes the server's figures: the tickets left and the lock, which ends secondsLocked from now.
	/// </summary>
	public void SynchUserData(ObscuredInt secondsLocked, ObscuredInt ticketsCount)
	{
		tickets = ticketsCount;
		// The lock is kept as an absolute UTC end so it survives a restart. For example, 3600
		// seconds received at 12:00 UTC ends the lock at 13:00 UTC.
		lockEndUtc = DateTime.UtcNow.AddSeconds(secondsLocked);
		PlayerPrefs.SetInt(TicketsKey, tickets);
		PlayerPrefs.SetString(LockEndKey, lockEndUtc.ToBinary().ToString());
		PlayerPrefs.Save();
	}

	public TimeSpan GetRemainingTimeLocked()
	{
		// A lock that has already ended gives a negative span, which is clamped to zero.
		TimeSpan remaining = lockEndUtc - DateTime.UtcNow;
		return remaining > TimeSpan.Zero ? remaining : TimeSpan.Zero;
	}
	#endregion

	#region Spins in session
	public void IncreaseSpinsCountInSession()
	{
		spinsCountInSession = spinsCountInSession + 1;
	}

	public int GetSpinsCountInSession()
	{
		return spinsCountInSession;
	}

	public void ResetSpinsCountInSession()
	{
		spinsCountInSession = 0;
	}

	public bool CanTriggerAdFreeSpin()
	{
		// AdMgr's free-spin reward resets the count to 0, which reopens the ad free spin for
		// another five spins.
		return spinsCountInSession < Const.NumSpinsForVideoWatch;
	}

	public bool CanTriggerAdSpin()
	{
		return !CanTriggerAdFreeSpin();
	}
	#endregion

	#region Currency and claims
	public ObscuredDouble GetCurrency()
	{
		return currency;
	}

	public void SetCurrency(ObscuredDouble value)
	{
		currency = value;
	}

	public ObscuredInt GetClaimCount()
	{
		return claimCount;
	}

	public void IncreaseClaimCount()
	{
		claimCount = claimCount + 1;
		PlayerPrefs.SetInt(ClaimCountKey, claimCount);
		PlayerPrefs.Save();
	}
	#endregion

	#region Lucky meter
	/// <summary>
	/// 0 to 1 in exact tenths; 1 means frenzy.
	/// </summary>
	public float GetLuckyMeter()
	{
		// The meter is kept as whole tenths so repeated steps never drift. A stored 7 reads as
		// 0.7.
		return luckyMeterTenths / 10f;
	}

	public void LuckyMeterIncrease()
	{
		// The meter caps at 10 tenths: once full, further increases keep it at 1.
		SetLuckyMeterTenths(Math.Min(10, luckyMeterTenths + 1));
	}

	public void LuckyMeterReset()
	{
		SetLuckyMeterTenths(0);
	}

	private void SetLuckyMeterTenths(int tenths)
	{
		luckyMeterTenths = tenths;
		PlayerPrefs.SetInt(LuckyMeterKey, tenths);
		PlayerPrefs.Save();
	}
	#endregion

	#region Rate
	public bool HasShownRatePopup()
	{
		// The flag is read from PlayerPrefs on every call, not cached.
		return PlayerPrefs.GetInt(RatePopupKey, 0) == 1;
	}

	public void RateApp(bool rated)
	{
		// The flag is set whether the player rated or declined, so either answer counts as shown.
		PlayerPrefs.SetInt(RatePopupKey, 1);
		PlayerPrefs.Save();
		if (rated)
			Application.OpenURL(Const.RateLinkAndroid);
	}
	#endregion

	#region Referral, facebook link, offerwall
	public ObscuredString GetReferral()
	{
		return referral;
	}

	public void SetReferral(ObscuredString code)
	{
		referral = object.ReferenceEquals(code, null) ? string.Empty : (string)code;
		PlayerPrefs.SetString(ReferralKey, referral);
		PlayerPrefs.Save();
	}

	public bool HasReferralCode()
	{
		return !string.IsNullOrEmpty(referral);
	}

	public ObscuredString GetFbLink()
	{
		return fbLink;
	}

	public void SetFbLink(ObscuredString link)
	{
		fbLink = object.ReferenceEquals(link, null) ? string.Empty : (string)link;
		PlayerPrefs.SetString(FbLinkKey, fbLink);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// The code of the player who invited this one, if any was stored.
	/// </summary>
	public string GetReferrer()
	{
		// No setter exists in this class; the value is read straight from PlayerPrefs each time.
		return PlayerPrefs.GetString(ReferrerKey, string.Empty);
	}

	public bool CanShowOfferwall()
	{
		// The default of 1 allows the offerwall until SetCanShowOfferwall(false) is stored.
		return PlayerPrefs.GetInt(OfferwallKey, 1) == 1;
	}

	public void SetCanShowOfferwall(bool canShow)
	{
		PlayerPrefs.SetInt(OfferwallKey, canShow ? 1 : 0);
		PlayerPrefs.Save();
	}
	#endregion
}
