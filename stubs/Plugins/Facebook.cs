// Stand-in for the Facebook SDK for Unity (Facebook.Unity): init succeeds, invites are printed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface IAppInviteResult : IResult { }

	sealed class AppInviteResult : IAppInviteResult
	{
		public string Error { get { return null; } }
		public bool Cancelled { get { return false; } }
		public string RawResult { get { return "{\"didComplete\":true}"; } }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		/// <summary>
		/// Init marks the SDK ready and calls back at once, with no app id or network; onHideUnity
		/// is never invoked.
		/// </summary>
		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
		{
			IsInitialized = true;
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() { }

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null) { }

		public static class Mobile
		{
			public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
			{
				EngineHost.Output("[fb] invite " + appLinkUrl);
				callback?.Invoke(new AppInviteResult());
			}
		}
	}
}
