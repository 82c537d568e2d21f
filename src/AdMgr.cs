/// <summary>
/// Rewarded videos, interstitials and their rewards, through the Supersonic agent.
/// </summary>
public static class AdMgr
{
	private static RewardedAdType rewardedAdType = RewardedAdType.None;

	#region Rewarded video
	public static bool HasRewardedAdUnit()
	{
		return SupersonicMgr.Instance != null && SupersonicMgr.Instance.isRewardedVideoInitialized && Supersonic.Agent.isRewardedVideoAvailable();
	}

	public static void OnShowRewardedAdUnit(RewardedAdType adType)
	{
		rewardedAdType = adType;
		Supersonic.Agent.showRewardedVideo();
	}

	/// <summary>
	/// Called when the video rewards: a video spin starts a new run of free spins and spins, a
	/// video double or nothing plays one.
	/// </summary>
	public static void ProcessReward()
	{
		switch (rewardedAdType)
		{
			case RewardedAdType.FreeSpin:
				MyProfile.Instance.ResetSpinsCountInSession();
				Gatcha.Instance.PressHandle(SpinType.Spin);
				break;
			case RewardedAdType.FreeDoubleOrNothing:
				Gatcha.Instance.PressHandle(SpinType.DoubleOrNothing);
				break;
		}
		rewardedAdType = RewardedAdType.None;
	}
	#endregion

	#region Interstitial
	public static void OnShowInterstitial()
	{
		Supersonic.Agent.showInterstitial();
	}
	#endregion
}
