/// <summary>
/// Denomination used to show amounts.
/// </summary>
public enum CurrencyType
{
    SATOSHIS,
    BITS,
    BTC
}

public enum ConnectionStatus
{
    Offline,
    InProgress,
    Failed,
    Success
}

/// <summary>
/// Combined state of the check-user and payment calls; Blocked is separate from the failure states.
/// </summary>
public enum FaucetConnectionStatus
{
    Offline,
    CheckUser_InProgress,
    CheckUser_Failed,
    CheckUser_Success,
    Payment_InProgress,
    Payment_Failed,
    Payment_Success,
    Blocked
}

public enum InputFieldStatus
{
    None,
    Fail,
    Success
}

public enum InputFieldValidationType
{
	None,
	Email,
	BitcoinAddress
};

public enum InterstitialType
{
	Admob,
	Supersonic
};

public enum MusicMode
{
	None,
	Default,
	Frenzy
}

/// <summary>
/// Order gives the underlying ints; reordering changes the ids of notifications that are already
/// scheduled.
/// </summary>
public enum NotificationId
{
	TicketsRefilled,
	WheelIsOpen,      
	DeadUserD2,
	DeadUserD7,
	DeadUserD15,
	DeadUserD30

}

public enum NumberType
{
	Generic,
	USD,
	BTC
}

public enum RankingsCallType
{
	OnAppLaunch,
	OnEmailChanged,
	OnClaim,
	OnButtonTap
}

public enum RankingsConnectionStatus
{
	Offline,
	Rankings_InProgress,
	Rankings_Failed,
	Rankings_Success
}

/// <summary>
/// Counters in integer units as returned by the rankings call; a negative value is not ruled out
/// here.
/// </summary>
public struct RankingsData
{
	public int earnedToday;
	public int earnedAllTime;
	public int playerPosition;
	public int earnedByReferralsToday;
	public int earnedByReferralsAllTime;
}

public enum RankingsTextType
{
	EarnedToday,
	EarnedAllTime,
	EarnedByReferralToday,
	EarnedByReferralAllTime
}

public enum RewardScreenState
{
	Enable,
	Success,
	Failed
}

public enum RewardedAdType
{
	None,
	FreeSpin,
	FreeDoubleOrNothing
}

public enum RouletteState
{
	Idle,
	SpinningRoulette,
	SpinningDoubleOrNothing,
	Reward
}

/// <summary>
/// Startup check sequence: status, then version, then link, each with progress, failure and success
/// outcomes.
/// </summary>
public enum SanityCheckType
{
	Offline,														// Dispositivo offline
	CheckStatus_InProgress,											// Comprobando estado del servidor InProgress
	CheckStatus_Fail,												// Comprobando estado del servidor Fail (No estamos conectados o hubo un error posterior a la conexion)
	CheckStatus_Success_StatusOnline,								// El servidor devolvió que esta online
	CheckStatus_Success_StatusOffline,								// El servidor devolvió que esta offline
	CheckVersion_InProgress,										// Chequeando versión InProgress
	CheckVersion_Fail, 												// Chequeando versión Fail
	CheckVersion_Success_VersionOK, 								// Chequeando versión Success y la version está OK
	CheckVersion_Success_VersionMismatch, 							// Chequeando versión Success y la version NO coincide
	CheckLink_InProgress,											// Chequeando si hay link
	CheckLink_Fail,													// Chequeando si hay link Fail
	CheckLink_Success_HasLink,										// Chequeando si hay link Success y hay uno
	CheckLink_Success_NoLink										// Chequeando si hay link Success pero no hay link
}

public enum SceneToLoad
{
	NextScene,
	PrevScene
}

public enum SfxType
{
	GenericTap,
	WindowOpen,
	WindowClose,
	GatchaPress,
	GatchaActivate,
	CapsuleOpen,
	PrizeWaitForIt,
	PrizeYey,
	PrizeFail,
	DoN_x0,
	DoN_x2,
	DoN_x4
};

public enum ShareChannel
{
	Email,
	Social_Twitter,
	Social_Facebook,
	User_invite,
}

public enum SpinType
{
	Spin,
	DoubleOrNothing
}

/// <summary>
/// Names match server stat keys, so renaming a member changes its string form.
/// </summary>
public enum StatsType
{
	bits_dia,
	bits_ayer,
	cant_dia,
	cant_ayer,
	cant_usuarios_bloqueados,
	cant_usuarios,
	cant_usuarios_referidos,
	balance
};

public enum SuccessErrorType
{
	Error, 
	OK,
	Pending
};

public enum SynchType
{
	FromServer, 
	FromClient
}

/// <summary>
/// Preference modes pick a provider first and the Only modes restrict to one; the comment marks
/// PreferSupersonic as value 3.
/// </summary>
public enum VideoProvider
{
	Random,
	PreferUnityAd,
	PreferVungle,
	PreferSupersonic,						// 3
	OnlyUnityAd,
	OnlyVungle,
	OnlySupersonic							
}

public enum VideoType
{
	Unity,
	Vungle,
	Supersonic
}
