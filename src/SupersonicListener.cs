/*
 * Bridges Supersonic SDK events to the game: it attaches a handler to each offerwall and
 * rewarded-video event while enabled and removes them when disabled. Init results set the
 * initializing and initialized flags on SupersonicMgr, which BottomButtons reads to enable the
 * offerwall button. Failures and credits show a result screen through UIListener and log to
 * Analytics, and a granted video reward is passed to AdMgr.ProcessReward. SupersonicMgr.Instance
 * and UIListener.Instance must exist before these events fire.
 */
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class SupersonicListener : MonoBehaviour {

	private readonly bool debug;

	/// <summary>
	/// Adding handlers here and removing the same ones in OnDisable keeps a disabled or destroyed
	/// listener from getting SDK callbacks and stops toggling the object from stacking duplicate
	/// handlers.
	/// </summary>
	private void OnEnable() {
		// Register to Offerwall Events
		SupersonicEvents.onOfferwallInitSuccessEvent += OfferwallInitSuccessEvent;
		SupersonicEvents.onOfferwallInitFailEvent += OfferwallInitFailEvent;
		SupersonicEvents.onOfferwallOpenedEvent += OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent += OfferwallAdCreditedEvent;
		SupersonicEvents.onOfferwallClosedEvent += OfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent += OfferwallShowFailEvent;
		SupersonicEvents.onGetOfferwallCreditsFailEvent += GetOfferwallCreditsFailEvent;

		// Register To Rewarded Videos Events
		SupersonicEvents.onRewardedVideoInitSuccessEvent += RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent += RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent += VideoStartEvent;
		SupersonicEvents.onVideoEndEvent += VideoEndEvent;
	}

	void OnDisable() {
		//Un-Register from Events OfferWall
		SupersonicEvents.onOfferwallInitSuccessEvent -= OfferwallInitSuccessEvent;
		SupersonicEvents.onOfferwallInitFailEvent -= OfferwallInitFailEvent;
		SupersonicEvents.onOfferwallOpenedEvent -= OfferwallOpenedEvent;
		SupersonicEvents.onOfferwallAdCreditedEvent -= OfferwallAdCreditedEvent;
		SupersonicEvents.onOfferwallClosedEvent -= OfferwallClosedEvent;
		SupersonicEvents.onOfferwallShowFailEvent -= OfferwallShowFailEvent;
		SupersonicEvents.onGetOfferwallCreditsFailEvent -= GetOfferwallCreditsFailEvent;

		//Un-Register from Events for Rewarded Videos
		SupersonicEvents.onRewardedVideoInitSuccessEvent -= RewardedVideoInitSuccessEvent;
		SupersonicEvents.onRewardedVideoInitFailEvent -= RewardedVideoInitFailEvent;
		SupersonicEvents.onRewardedVideoAdOpenedEvent -= RewardedVideoAdOpenedEvent;
		SupersonicEvents.onRewardedVideoAdRewardedEvent -= RewardedVideoAdRewardedEvent;
		SupersonicEvents.onRewardedVideoAdClosedEvent -= RewardedVideoAdClosedEvent;
		SupersonicEvents.onVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
		SupersonicEvents.onVideoStartEvent -= VideoStartEvent;
		SupersonicEvents.onVideoEndEvent -= VideoEndEvent;
	}

	#region OfferWall Delegate methods

	void OfferwallInitSuccessEvent() {
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - OfferwallInitSuccessEvent() Fired.");
		}

        // Clearing initializing and setting initialized lets the offerwall button turn
        // interactable, provided the profile also allows the offerwall.
        SupersonicMgr.Instance.isOfferwallInitializing = false;
        SupersonicMgr.Instance.isOfferwallInitialized = true;
    }

	void OfferwallInitFailEvent(SupersonicError sse) {
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - OfferwallInitFailEvent() Fired. Error: " + sse.getDescription());
		}

        UIListener.Instance.ShowSupersonicFAILScreen(sse.getDescription());
        // Both flags end false, so the offerwall button stays disabled after a failed init.
        SupersonicMgr.Instance.isOfferwallInitializing = false;
        SupersonicMgr.Instance.isOfferwallInitialized = false;

        Analytics.Log(AnalyticEvents.OnOfferwallInitFailed, new string[] { "Error:" + sse.getDescription() });
    }

	void OfferwallOpenedEvent() {
		if (debug) {
			Debug.Log(this.GetType().ToString() + " - OfferwallOpenedEvent Fired.");
		}

    }

    void OfferwallAdCreditedEvent(Dictionary<string, object> dict) {
        // The payload is indexed by key, so a missing "credits" or "totalCredits" entry throws
        // KeyNotFoundException before the OK screen shows.
        Analytics.Log(AnalyticEvents.OnOfferCredited, new string[] { "credits:" + dict["credits"], "totalCredits:" + dict["totalCredits"]});

        UIListener.Instance.ShowSupersonicOKScreen();
    }

	void OfferwallClosedEvent() {
    }

	void OfferwallShowFailEvent(SupersonicError sse) {
        // A show failure reuses the init-failure screen with the SDK's error description.
        UIListener.Instance.ShowSupersonicFAILScreen(sse.getDescription());
        Analytics.Log(AnalyticEvents.OnOfferwallShowFailed, new string[] { "Error:" + sse.getDescription() });
    }

	void GetOfferwallCreditsFailEvent(SupersonicError sse) {
		Analytics.Log(AnalyticEvents.OnOfferCreditFailed, new string[] { "Error:" + sse.getDescription() });
        UIListener.Instance.ShowSupersonicFAILScreen(sse.getDescription());
    }

	#endregion OfferWall Delegate methods

	#region Suppersonic Videos Delegate Methods

	void RewardedVideoInitSuccessEvent() {
        // Same flag handling as the offerwall init, applied to the rewarded-video flags.
        SupersonicMgr.Instance.isRewardedVideoInitializing = false;
        SupersonicMgr.Instance.isRewardedVideoInitialized = true;

        Analytics.Log(AnalyticEvents.OnVideoInit_Success);        
    }

	void RewardedVideoInitFailEvent(SupersonicError sse) {
        SupersonicMgr.Instance.isRewardedVideoInitializing = false;
        SupersonicMgr.Instance.isRewardedVideoInitialized = false;

        Analytics.Log(AnalyticEvents.OnVideoInit_Failed, new string[] { "Error:" + sse.getDescription() });
    }

	void RewardedVideoAdOpenedEvent() {
        Analytics.Log(AnalyticEvents.OnRewardedVideoAd_Opened);
    }

	void RewardedVideoAdRewardedEvent(SupersonicPlacement ssp) {
        // The reward itself is handled by AdMgr; this handler only forwards the event.
        AdMgr.ProcessReward();
    }
	void RewardedVideoAdClosedEvent() {
        Analytics.Log(AnalyticEvents.OnRewardedVideoAd_Closed);

    }

	void VideoAvailabilityChangedEvent(bool isAvailable) {
	}

	void VideoStartEvent() {
        Analytics.Log(AnalyticEvents.OnVideo_Start);
    }

	void VideoEndEvent() {
        Analytics.Log(AnalyticEvents.OnVideo_End);
    }

	#endregion Suppersonic Videos Delegate Methods
}
