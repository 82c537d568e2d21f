/// <summary>
/// Two enums give analytics events a category (AnalyticEventCategories) and an exact event
/// (AnalyticEvents). Neither sets explicit values, so each member's number is its zero-based
/// position, which is what the trailing comments record.
/// </summary>
public enum AnalyticEventCategories
{
	Requests,			// 0
	More,				// 1
	SignIn,				// 2
	Cheat,				// 3
	Gameplay,			// 4
	VideoAds,			// 5
	FAQ,				// 6
	Rate,				// 7
	Social,				// 8
	App,				// 9
	Offerwall,			// 10
	Appsflyer,			// 11
	Admob,				// 12
	UnityAds,			// 13
	/// <summary>
	/// Undefined is the last category, so its value equals the count of the other members.
	/// </summary>
	Undefined			// 14
}

/// <summary>
/// Values run from zero in declaration order with no gaps. Adding, removing or reordering a member
/// shifts every later value. Any stored or sent numbers would then mismatch, and so would the
/// trailing comments.
/// </summary>
public enum AnalyticEvents
{
	OnSynchData_Fail,					// 0
	OnPayment_Success,					// 1
	OnPayment_Fail,						// 2
	OnCheckUser_Success,				// 3
	OnCheckUser_Fail,					// 4
	OnGetRankings_Success,				// 5
	OnGetRankings_Fail,					// 6
	OnGetValues_Success,				// 7
	OnGetValues_Fail,					// 8
	OnBuyWithBits,						// 9
	OnMoreGames,						// 10
	OnOfferWall,						// 11
	OnSignIn,							// 12	
	OnSignIn_Cancel,					// 13
	OnSignIn_OK,						// 14
	OnObscuredTypeCheatingDetected,		// 15
	OnShowAntiCheatScreen,				// 16
	OnShowAntiProxyScreen,				// 17
	OnCheatDetected,					// 18
	OnAntiCheat_OK,						// 19
	OnDoubleOrNothing,					// 20
	OnAdFreeSpin,						// 21								
	OnEndSpinRoulette,					// 22
	OnEndSpinDON,						// 23
	OnClaimReward,						// 24
	OnAdSpin,							// 25
	OnVideoWatch_FreeDON,				// 26
	OnVideoWatch_FrenzySpin,			// 27
	OnShowFAQ,							// 28
	OnFAQButton,						// 29
	OnRateOK,							// 30
	OnRateCANCEL,						// 31
	OnSocialButtonTap,					// 32
	OnSocialFBTap,						// 33
	OnSocialTWTap,						// 34
	OnSocialMailTap,					// 35
	OnSocialFBComplete,					// 36
	OnSocialTWComplete,					// 37
	OnSocialInviteMorePopup_OK,			// 38
	OnSocialInviteMorePopup_Cancel,		// 39
	OnSocialCopyToClipboard,			// 40
	OnRankings,							// 41
	OnForcedUpdateTap,					// 42
	OnPickStyle,						// 43
	
	// OFFERWALL
	OnOfferwallInitFailed,				// 44
	/// <summary>
	/// The section comments only group the list. Numbering carries on from the previous member
	/// without a break.
	/// </summary>
	OnOfferwallShowFailed,				// 45
	OnOfferCredited,					// 46
	OnOfferCreditFailed,				// 47

	OnVideoInit_Success,				// 48
	OnVideoInit_Failed,					// 49
	OnRewardedVideoAd_Opened,			// 50
	OnRewardedVideoAd_Closed,			// 51
	
	OnVideo_Start,						// 52
	OnVideo_End,						// 53

	// APPSFLYER
	OnAF_ReceivedData,					// 54
	OnAF_ReceivedDataWithError,			// 55
	OnAF_FinishValidateReceiptWithError,// 56	  
	OnAF_AppOpenAttributionFailure,		// 57
	OnAF_GotReferrer,					// 58

	// ADMOB
	OnAdmob_FailedToReceiveBanner,		// 59
	OnAdmob_FailedToReceiveInterstitial,// 60

	// UNITY ADS
	OnUnityAds_VideoFailed,				// 61
	/// <summary>
	/// This is the last event, and with no comma after it a new member must add one here.
	/// </summary>
	OnUnityAds_ShowAdFailed				// 62


}
