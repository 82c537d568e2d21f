using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Stateless helpers: number and time formatting, validation, server reply parsing and share texts.
/// </summary>
public static class Utils
{
	private static readonly Regex emailRegex = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

	#region Formatting
	/// <summary>
	/// Invariant thousands separators, decimals only when the value is not whole: 160000 gives
	/// "160,000", and as BTC 1234 gives "1,234 SAT".
	/// </summary>
	public static string GetFormattedNumber(double value, NumberType numberType)
	{
		string str = value.ToString("#,0.########", CultureInfo.InvariantCulture);
		return numberType == NumberType.BTC ? str + " SAT" : str;
	}

	/// <summary>
	/// "hh:mm:ss" with the total hours, so a span of a day and a half shows "36:00:00".
	/// </summary>
	public static string GetFormattedTimeSpan(TimeSpan timeSpan)
	{
		return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
	}
	#endregion

	#region Checks
	public static bool IsEmail(string email)
	{
		return !string.IsNullOrEmpty(email) && emailRegex.IsMatch(email);
	}

	public static bool HasInternetConnection()
	{
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
	#endregion

	#region App
	public static string GetAppVersion()
	{
		return VersionFile.versionStr;
	}

	/// <summary>
	/// Unix time in seconds (UTC).
	/// </summary>
	public static long GetTimeStamp()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// False (and a null value, which TrySynchData reads as an old reply without that field) when the
	/// reply lacks the key; otherwise its value as a string.
	/// </summary>
	public static bool ParseResponseParam(Dictionary<string, object> data, string key, out ObscuredString value)
	{
		object obj;
		if (data == null || !data.TryGetValue(key, out obj))
		{
			value = null;
			return false;
		}
		value = obj == null ? string.Empty : Convert.ToString(obj, CultureInfo.InvariantCulture);
		return true;
	}
	#endregion

	#region Share
	public static string GetShareMsg(ShareChannel channel)
	{
		string msg = "I'm getting free Bitcoins with " + Const.AppName + "! Use my code " + MyProfile.Instance.GetReferral() + " and let's earn satoshis together.";
		if (channel == ShareChannel.Social_Twitter)
			msg += " #bitcoin";
		return msg;
	}

	public static string GetShareLink(ShareChannel channel)
	{
		return "https://gatcha.example/invite/" + Uri.EscapeDataString(MyProfile.Instance.GetReferral().ToString()) + "?src=" + channel.ToString().ToLowerInvariant();
	}

	public static void CopyLinksToClipboard()
	{
		GUIUtility.systemCopyBuffer = GetShareMsg(ShareChannel.User_invite) + " " + GetShareLink(ShareChannel.User_invite);
		UIListener.Instance.ShowAutoDismissPopup("Links copied to clipboard!");
	}
	#endregion
}
