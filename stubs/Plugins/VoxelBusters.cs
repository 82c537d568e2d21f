// Stand-in for VoxelBusters Cross Platform Native Plugins (Twitter sharing and local notifications, printed as lines).
using System;
using System.Collections;
using UnityEngine;
using VoxelBusters.NativePlugins.Twitter;

namespace VoxelBusters.Utility
{
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class EnumMaskFieldAttribute : Attribute
	{
		public EnumMaskFieldAttribute(Type enumType) { }
	}
}

namespace VoxelBusters.NativePlugins.Twitter
{
	public sealed class TwitterSession
	{
		public string AuthToken { get; internal set; }
		public string UserID { get; internal set; }
		public string UserName { get; internal set; }
	}

	public enum eTwitterComposerResult { CANCELLED, DONE }
}

namespace VoxelBusters.NativePlugins
{
	[Flags]
	public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

	public enum eNotificationRepeatInterval { NONE, MINUTE, DAY, WEEK, MONTH, YEAR }

	public static class NPBinding
	{
		public static readonly TwitterService Twitter = new TwitterService();
		public static readonly NotificationService NotificationService = new NotificationService();
	}

	public sealed class TwitterService
	{
		public delegate void LoginCompletion(TwitterSession session, string error);
		public delegate void TweetComposerCompletion(eTwitterComposerResult result);

		TwitterSession session;

		public bool Initialise() { return true; }

		public bool IsLoggedIn() { return session != null; }

		public void Login(LoginCompletion onCompletion)
		{
			// Login succeeds at once with a fixed session and no user prompt, and IsLoggedIn stays
			// true from then on.
			session = new TwitterSession { AuthToken = "token", UserID = "1", UserName = "player" };
			onCompletion?.Invoke(session, null);
		}

		public void ShowTweetComposerWithLink(string message, string URL, TweetComposerCompletion onCompletion)
		{
			EngineHost.Output("[tweet] " + message + " " + URL);
			// The composer always reports DONE without showing anything.
			onCompletion?.Invoke(eTwitterComposerResult.DONE);
		}
	}

	public sealed class CrossPlatformNotification
	{
		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public IDictionary UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }

		public sealed class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}

		public sealed class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string CustomSound { get; set; }
			public string LargeIcon { get; set; }
		}
	}

#pragma warning disable CS0067
	public sealed class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidLaunchWithRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveLocalNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

		int lastId;

		public void RegisterNotificationTypes(NotificationType notificationTypes) { }

		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			// IDs count up from 1 per service instance and nothing is delivered: scheduling,
			// cancelling and clearing only print, and none of the static notification events is
			// ever raised.
			string id = (++lastId).ToString();
			EngineHost.Output("[notification] scheduled " + id + " at " + notification.FireDate.ToString("yyyy-MM-dd HH:mm:ss") + ": " + notification.AlertBody);
			return id;
		}

		public void CancelLocalNotification(string notificationID)
		{
			EngineHost.Output("[notification] cancelled " + notificationID);
		}

		public void CancelAllLocalNotification()
		{
			EngineHost.Output("[notification] cancelled all");
		}

		public void ClearNotifications()
		{
			EngineHost.Output("[notification] cleared all");
		}
	}
}
