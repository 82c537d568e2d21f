// Stand-in for the Supersonic ads SDK (Supersonic.Agent, SupersonicEvents): inits succeed, shown ads run their whole event sequence at once; the offerwall fails to show offline.
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class Supersonic
{
	public static Supersonic Agent { get; } = new Supersonic();

	bool rewardedVideoReady, offerwallReady;
	int totalCredits;

	public void start(string appKey = null, string userId = null) { }

	public void initRewardedVideo(string appKey, string userId)
	{
		// Init succeeds at once with no network call and raises its success and availability
		// events before returning, where the SDK reports them later from native code.
		rewardedVideoReady = true;
		SupersonicEvents.RewardedVideoInitialized();
	}

	public void initOfferwall(string appKey, string userId)
	{
		offerwallReady = true;
		SupersonicEvents.OfferwallInitialized();
	}

	public bool isRewardedVideoAvailable() { return rewardedVideoReady; }

	public void showRewardedVideo()
	{
		if (!rewardedVideoReady)
		{
			EngineHost.Output("[ad] rewarded video not available");
			return;
		}
		EngineHost.Output("[ad] rewarded video");
		// The whole ad sequence (open, start, end, reward, close) fires synchronously inside this
		// call, with a fixed placement worth 1.
		SupersonicEvents.RewardedVideoShown(new SupersonicPlacement("DefaultRewardedVideo", "Virtual Item", 1));
	}

	public void showOfferwall()
	{
		if (!offerwallReady || Application.internetReachability == NetworkReachability.NotReachable)
		{
			EngineHost.Output("[ad] offerwall not available");
			SupersonicEvents.OfferwallShowFailed(new SupersonicError(509, offerwallReady ? "Show Fail - No internet connection" : "Show Fail - Offerwall was not initialized"));
			return;
		}
		// Each show credits a fixed 10 with no user action, and the running total lives only in
		// memory.
		const int credits = 10;
		totalCredits += credits;
		EngineHost.Output("[ad] offerwall credits " + credits + " total " + totalCredits);
		SupersonicEvents.OfferwallShown(new Dictionary<string, object> { { "credits", credits }, { "totalCredits", totalCredits } });
	}

	public void showInterstitial()
	{
		EngineHost.Output("[ad] interstitial");
	}
}

#pragma warning disable CS0067
public static class SupersonicEvents
{
	public static event Action onRewardedVideoInitSuccessEvent;
	public static event Action<SupersonicError> onRewardedVideoInitFailEvent;
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action<SupersonicPlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onVideoAvailabilityChangedEvent;
	public static event Action onVideoStartEvent;
	public static event Action onVideoEndEvent;

	public static event Action onOfferwallInitSuccessEvent;
	public static event Action<SupersonicError> onOfferwallInitFailEvent;
	public static event Action onOfferwallOpenedEvent;
	public static event Action<Dictionary<string, object>> onOfferwallAdCreditedEvent;
	public static event Action onOfferwallClosedEvent;
	public static event Action<SupersonicError> onOfferwallShowFailEvent;
	public static event Action<SupersonicError> onGetOfferwallCreditsFailEvent;

	internal static void RewardedVideoInitialized()
	{
		onRewardedVideoInitSuccessEvent?.Invoke();
		onVideoAvailabilityChangedEvent?.Invoke(true);
	}

	internal static void RewardedVideoShown(SupersonicPlacement placement)
	{
		onRewardedVideoAdOpenedEvent?.Invoke();
		onVideoStartEvent?.Invoke();
		onVideoEndEvent?.Invoke();
		onRewardedVideoAdRewardedEvent?.Invoke(placement);
		onRewardedVideoAdClosedEvent?.Invoke();
	}

	internal static void OfferwallInitialized()
	{
		onOfferwallInitSuccessEvent?.Invoke();
	}

	internal static void OfferwallShown(Dictionary<string, object> credited)
	{
		onOfferwallOpenedEvent?.Invoke();
		onOfferwallAdCreditedEvent?.Invoke(credited);
		onOfferwallClosedEvent?.Invoke();
	}

	internal static void OfferwallShowFailed(SupersonicError error)
	{
		onOfferwallShowFailEvent?.Invoke(error);
	}
}

public sealed class SupersonicError
{
	readonly int code;
	readonly string description;

	public SupersonicError(int errCode, string errDescription)
	{
		code = errCode;
		description = errDescription;
	}

	public int getCode() { return code; }
	public string getDescription() { return description; }
	public override string ToString() { return code + " : " + description; }
}

public sealed class SupersonicPlacement
{
	readonly string placementName, rewardName;
	readonly int rewardAmount;

	public SupersonicPlacement(string pName, string rName, int rAmount)
	{
		placementName = pName;
		rewardName = rName;
		rewardAmount = rAmount;
	}

	public string getPlacementName() { return placementName; }
	public string getRewardName() { return rewardName; }
	public int getRewardAmount() { return rewardAmount; }
}
