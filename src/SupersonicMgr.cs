using UnityEngine;

/// <summary>
/// Starts the Supersonic agent's rewarded video and offerwall; SupersonicListener sets the flags
/// from the agent's callbacks.
/// </summary>
public class SupersonicMgr : MonoBehaviour
{
	public static SupersonicMgr Instance = null;

	[SerializeField]
	private string appKey = "5a1c3e7d";

	public bool isRewardedVideoInitializing;
	public bool isRewardedVideoInitialized;
	public bool isOfferwallInitializing;
	public bool isOfferwallInitialized;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		string userId = SystemInfo.deviceUniqueIdentifier;
		isRewardedVideoInitializing = true;
		isOfferwallInitializing = true;
		Supersonic.Agent.start(appKey, userId);
		Supersonic.Agent.initRewardedVideo(appKey, userId);
		Supersonic.Agent.initOfferwall(appKey, userId);
	}
}
