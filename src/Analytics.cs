/*
 * Sorts analytics events into reporting categories and forwards events to third-party analytics
 * services by the event's enum member name. The single-argument Log sends only to Flurry. The
 * params overload sends to Flurry with key-value strings, records the same name as a Facebook app
 * event, and also reports to AppsFlyer for one event. A call like Log(AnalyticEvents.OnMoreGames)
 * with no extra strings binds to the single-argument overload, not the params one.
 */
using UnityEngine;

/// <summary>
/// Tracks the events
/// </summary>
public static class Analytics {

	/// <summary>
	/// Gets the event category.
	/// </summary>
	/// <returns>The event category.</returns>
	/// <param name="eventType">Event type.</param>
	private static AnalyticEventCategories GetEventCategory(AnalyticEvents eventType)
	{
		// Each group of stacked case labels falls through to one return, so an event's category is
		// set by the group it sits in; for example OnPayment_Fail lands in the Requests group and
		// returns Requests.
		switch(eventType)
		{

		//Requests------------------
		case AnalyticEvents.OnSynchData_Fail:
		case AnalyticEvents.OnPayment_Success:
		case AnalyticEvents.OnPayment_Fail:
		case AnalyticEvents.OnCheckUser_Success:
		case AnalyticEvents.OnCheckUser_Fail:
		case AnalyticEvents.OnGetRankings_Success:
		case AnalyticEvents.OnGetRankings_Fail:
		case AnalyticEvents.OnGetValues_Success:
		case AnalyticEvents.OnGetValues_Fail:
			return AnalyticEventCategories.Requests;
		//End Requests



		//More------------------
		case AnalyticEvents.OnMoreGames:
		case AnalyticEvents.OnOfferWall:
			return AnalyticEventCategories.More;


		//Sign In Anlytics
		case AnalyticEvents.OnSignIn:
		case AnalyticEvents.OnSignIn_Cancel:
		case AnalyticEvents.OnSignIn_OK:
			return AnalyticEventCategories.SignIn;


		//Anti Cheat Analytics
		case AnalyticEvents.OnObscuredTypeCheatingDetected:
		// The detection events and the player's OK on the anti-cheat screen all share the Cheat
		// category, so screen views and confirmations are not told apart by category.
		case AnalyticEvents.OnShowAntiCheatScreen:
		case AnalyticEvents.OnShowAntiProxyScreen:
		case AnalyticEvents.OnCheatDetected:
		case AnalyticEvents.OnAntiCheat_OK:
			return AnalyticEventCategories.Cheat;


		//Gameplay Analytics
		case AnalyticEvents.OnDoubleOrNothing:
		case AnalyticEvents.OnAdFreeSpin:
		case AnalyticEvents.OnEndSpinRoulette:
		case AnalyticEvents.OnEndSpinDON:
		case AnalyticEvents.OnClaimReward:
		case AnalyticEvents.OnAdSpin:
			return AnalyticEventCategories.Gameplay;

		//Video Ads Analytics
		case AnalyticEvents.OnVideoWatch_FreeDON:
		case AnalyticEvents.OnVideoWatch_FrenzySpin:
			return AnalyticEventCategories.VideoAds;

		//FAQ Analytics
		case AnalyticEvents.OnShowFAQ:
		case AnalyticEvents.OnFAQButton:
			return AnalyticEventCategories.FAQ;

		//Rate Analytics
		case AnalyticEvents.OnRateOK:
		case AnalyticEvents.OnRateCANCEL:
			return AnalyticEventCategories.Rate;

		//Social Analytics
		case AnalyticEvents.OnSocialButtonTap:
		case AnalyticEvents.OnSocialFBTap:
		case AnalyticEvents.OnSocialTWTap:
		case AnalyticEvents.OnSocialMailTap:
		case AnalyticEvents.OnSocialFBComplete:
		case AnalyticEvents.OnSocialTWComplete:
		case AnalyticEvents.OnSocialInviteMorePopup_OK:
		case AnalyticEvents.OnSocialInviteMorePopup_Cancel:
		case AnalyticEvents.OnSocialCopyToClipboard:
		// OnRankings is grouped with Social, while the ranking request results
		// OnGetRankings_Success and _Fail are grouped with Requests.
		case AnalyticEvents.OnRankings:
			return AnalyticEventCategories.Social;

		//App Analytics
		case AnalyticEvents.OnForcedUpdateTap:
		case AnalyticEvents.OnPickStyle:
			return AnalyticEventCategories.App;

		//Offerwall Analytics
		case AnalyticEvents.OnOfferwallInitFailed:
		// The video init, rewarded-ad open/close and video start/end events return Offerwall, not
		// VideoAds; only the two OnVideoWatch events return VideoAds.
		case AnalyticEvents.OnOfferwallShowFailed:
		case AnalyticEvents.OnOfferCredited:
		case AnalyticEvents.OnOfferCreditFailed:
		case AnalyticEvents.OnVideoInit_Success:
		case AnalyticEvents.OnVideoInit_Failed:
		case AnalyticEvents.OnRewardedVideoAd_Opened:
		case AnalyticEvents.OnRewardedVideoAd_Closed:
		case AnalyticEvents.OnVideo_Start:
		case AnalyticEvents.OnVideo_End:
			return AnalyticEventCategories.Offerwall;


		//AppsFlyer
		case AnalyticEvents.OnAF_ReceivedData:
		case AnalyticEvents.OnAF_ReceivedDataWithError:
		case AnalyticEvents.OnAF_FinishValidateReceiptWithError:
		case AnalyticEvents.OnAF_AppOpenAttributionFailure:
		case AnalyticEvents.OnAF_GotReferrer:
			return AnalyticEventCategories.Appsflyer;


		//Admob Analytics
		case AnalyticEvents.OnAdmob_FailedToReceiveBanner:
		case AnalyticEvents.OnAdmob_FailedToReceiveInterstitial:
			return AnalyticEventCategories.Admob;


		//Unity AdsAnalytics
		case AnalyticEvents.OnUnityAds_VideoFailed:
		case AnalyticEvents.OnUnityAds_ShowAdFailed:
			return AnalyticEventCategories.UnityAds;

			
			
		// Any enum member with no case label, such as one newly added to AnalyticEvents, reaches
		// this branch, logs an error, and leaves the switch.
		default:
			Debug.LogError("undefined analytics event!, please add category");
			break;
		}
		
		// Reached only through the default branch, since every listed case returns directly.
		return AnalyticEventCategories.Undefined;
	}


	#region public API

	/// <summary>
	/// Log the specified event.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	public static void Log(AnalyticEvents eventType)
	{
		//--- Flurry Code ---
		FlurryAnalytics.Instance().LogEvent(eventType.ToString());
	}

	/// <summary>
	/// Log the specified event with KeyValues.
	/// </summary>
	/// <param name="eventType">Event type.</param>
	/// <param name="keyVals">Key vals.</param>
	public static void Log(AnalyticEvents eventType, params string[] keyVals)
	{
		//--- Flurry Code ---
		FlurryAnalytics.Instance().LogEvent(eventType.ToString(), keyVals);

		//--- Facebook Code ---
		Facebook.Unity.FB.LogAppEvent(eventType.ToString());

		// Only OnClaimReward is sent to AppsFlyer, with the fixed value "success"; the keyVals
		// strings go to Flurry alone and are passed neither to Facebook nor to AppsFlyer.
		if(eventType == AnalyticEvents.OnClaimReward)
		{
			AppsFlyer.trackEvent(eventType.ToString(), "success");
		}
	}
	#endregion
}
