/*
 * Shared settings held as static fields. The faucet and link values are ObscuredInt or
 * ObscuredString from the anti-cheat library, which keeps them obscured in memory and converts
 * them implicitly wherever they are read as int or string. The gameplay tunings are plain
 * compile-time constants. RandomValuesMgr and RankingsMgr build their request URLs from FaasURI
 * and Game_ID, and MyProfile starts and refills tickets at MaxTickets.
 */
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Game-wide constants: limits of the faucet, gameplay tunings, server addresses and the error codes
/// the faucet server answers with.
/// </summary>
public static class Const
{
	#region Faucet
	public static readonly ObscuredInt MaxTickets = 5;
	public static readonly ObscuredInt LockedWaitTimeInSec = 3600;
	public static readonly ObscuredString FaasURI = "https://rewards-api.example/faas/";
	public static readonly ObscuredString Game_ID = "gatcha_android";
	/// <summary>
	/// RankingsMgr appends this value to the string it hashes for a request signature, so it must
	/// match the value the server checks against.
	/// </summary>
	public static readonly ObscuredString f_serutangis = "g4tch4-f4uc3t-s1gn";

	public static readonly ObscuredString SERVERERROR_UnderMaintenance = "ERROR_UNDER_MAINTENANCE";
	public static readonly ObscuredString SERVERERROR_UserBlacklisted = "ERROR_USER_BLACKLISTED";
	public static readonly ObscuredString SERVERERROR_FBLink_Error = "ERROR_FB_LINK";
	#endregion

	#region Gameplay
	/// <summary>
	/// MyProfile compares the session's spin count with this: counts 0 to 4 still allow the ad free
	/// spin, and 5 or more switch to the ad spin.
	/// </summary>
	public const int NumSpinsForVideoWatch = 5;
	public const int DoubleOrNothing_FreeTries = 1;
	public const int DoubleOrNothing_VideoAdTries = 1;
	public const int FrenzyMultiplier = 2;
	public const float MoreBitsButtonReminderFrequency = 300f;
	#endregion

	#region Links
	public static readonly ObscuredString AppName = "Bitcoin Gatcha";
	public static readonly ObscuredString XapoWorldURL = "https://wallet.example/world";
	public static readonly ObscuredString RateLinkAndroid = "market://details?id=com.example.gatcha";
	#endregion
}
