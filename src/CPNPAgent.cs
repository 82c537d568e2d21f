/*
 * Wraps the native plugin's Twitter sharing and local notifications behind a static Instance.
 * Awake initialises Twitter and registers the notification types chosen in the Inspector, so it
 * must run before Tweet or ScheduleNotification are called through Instance. Tweet logs in first
 * when needed and opens the composer from the login callback. ScheduleNotification builds a
 * one-off notification, hands it to the service and keeps the ID it returns. OnEnable and
 * OnDisable attach and detach the NotificationService event handlers as a pair.
 */
using UnityEngine;
using System.Collections;
using VoxelBusters.Utility;
using VoxelBusters.NativePlugins;
using VoxelBusters.NativePlugins.Twitter;
using System;
using System.Collections.Generic;

public class CPNPAgent : MonoBehaviour {

	// Instance
	public static CPNPAgent Instance = null;

	#region UNITY_FIELDS

	[SerializeField, Header("Twitter")]
	private Texture2D	m_shareImage;

	/// <summary>
	/// Combination of notification types set in the Inspector as a mask and passed to
	/// RegisterNotificationTypes in Awake.
	/// </summary>
	[SerializeField, Header("Notifications")]
	[EnumMaskField(typeof(NotificationType))]
	private NotificationType	m_notificationTypes;

	[SerializeField, Header("Common")]
	private bool debug = true;

	#endregion
	#region UNITY_CALLBACKS

	void Awake ()
	{
		// Each later Awake overwrites this, so with several agents in a scene the last one to wake
		// is the one reached through Instance.
		Instance = this;

		// Initialise twitter
		NPBinding.Twitter.Initialise();

		// Register device for receiving callbacks
		NPBinding.NotificationService.RegisterNotificationTypes(m_notificationTypes);
	}

	/// <summary>
	/// The same method groups are removed in OnDisable, so toggling the component does not stack
	/// duplicate subscriptions on the static events.
	/// </summary>
	void OnEnable ()
	{
		// Add event handlers (Notifications)
		NotificationService.DidFinishRegisterForRemoteNotificationEvent	+= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent			+= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent		+= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent			+= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent			+= DidReceiveRemoteNotificationEvent;
	}

	void OnDisable ()
	{
		// Remove event handlers (Notifications)
		NotificationService.DidFinishRegisterForRemoteNotificationEvent	-= DidFinishRegisterForRemoteNotificationEvent;
		NotificationService.DidLaunchWithLocalNotificationEvent			-= DidLaunchWithLocalNotificationEvent;
		NotificationService.DidLaunchWithRemoteNotificationEvent		-= DidLaunchWithRemoteNotificationEvent;
		NotificationService.DidReceiveLocalNotificationEvent			-= DidReceiveLocalNotificationEvent;
		NotificationService.DidReceiveRemoteNotificationEvent			-= DidReceiveRemoteNotificationEvent;
	}

	#endregion
	#region PUBLIC_API_Twitter

	/// <summary>
	/// When the user is not logged in, the composer opens only from LoginFinished after Login
	/// reports back, not from this call.
	/// </summary>
	public void Tweet ()
	{
		if (!NPBinding.Twitter.IsLoggedIn()) {
			NPBinding.Twitter.Login(LoginFinished);
			return;
		}
		ShowTweetComposerWithLink ();
	}
	private void ShowTweetComposerWithLink () {
		NPBinding.Twitter.ShowTweetComposerWithLink(Utils.GetShareMsg(ShareChannel.Social_Twitter),	
			                                            Utils.GetShareLink(ShareChannel.Social_Twitter),	DismissedTweetComposer);
	}
	private void LoginFinished (TwitterSession _session, string _error)
	{
		if (string.IsNullOrEmpty(_error))
		{
			ShowTweetComposerWithLink();
		}
		else
		{
			// A login that fails with exactly this message still opens the composer; any other
			// error ends without showing anything.
			if (_error == "Failed to get request token") { 
				ShowTweetComposerWithLink ();
			}
		}
	}

	private void DismissedTweetComposer (eTwitterComposerResult _result)
	{
	}

	#endregion

	#region PUBLIC_API_NOTIFICATIONS

	/// <summary>
	/// Example: a delaySeconds of 3600 gives a FireDate one hour after DateTime.Now, and it fires
	/// once because the repeat interval is NONE.
	/// </summary>
	public void ScheduleNotification(NotificationId notificationId , string text , long delaySeconds)
	{
		// Create notification
		string	_localNotificationID	= ScheduleLocalNotification(CreateNotification(delaySeconds , text, eNotificationRepeatInterval.NONE));
		m_scheduledNotificationIDList.Add (_localNotificationID);
	}
	/// <summary>
	/// Gets one service-assigned ID per ScheduleNotification call, in call order; these are the IDs
	/// that CancelLocalNotification accepts.
	/// </summary>
	private readonly ArrayList m_scheduledNotificationIDList	= new ArrayList();

	// Cancel notification
	public void CancelLocalNotification (string _notificationID)
	{
		NPBinding.NotificationService.CancelLocalNotification(_notificationID);
	}
	public void CancelAllLocalNotifications ()
	{
		NPBinding.NotificationService.CancelAllLocalNotification();
	}

	public void ClearNotifications ()
	{
		NPBinding.NotificationService.ClearNotifications();
	}

	#endregion
	#region HELPER_METHODS

	private string ScheduleLocalNotification (CrossPlatformNotification _notification)
	{
		return NPBinding.NotificationService.ScheduleLocalNotification(_notification);
	}

	/// <summary>
	/// FireDate is computed from local DateTime.Now at the moment the notification is built. The
	/// Android title comes from Application.productName, and the text is used unchanged as
	/// AlertBody.
	/// </summary>
	private	CrossPlatformNotification CreateNotification (long _fireAfterSec , string text , eNotificationRepeatInterval _repeatInterval)
	{
		// Create user info
		IDictionary	_userInfoDict	= new Dictionary<string, string>()
		{
			{ "data", "add what is required"}
		};
		
		// Add custom actions
		CrossPlatformNotification.iOSSpecificProperties _iosProperties	= new CrossPlatformNotification.iOSSpecificProperties()
		{
			HasAction				= true,
			AlertAction				= "alert action"
		};

		// Android specific
		CrossPlatformNotification.AndroidSpecificProperties androidProperties = new CrossPlatformNotification.AndroidSpecificProperties ()
		{
			ContentTitle = Application.productName,
			TickerText = "Wheel is ready!",
			CustomSound = "Notification.mp3",
			LargeIcon = "NativePlugins.png"
		};
		
		// Create notification
		CrossPlatformNotification	_notification	= new CrossPlatformNotification()
		{
			AlertBody						= text,
			FireDate						= DateTime.Now.AddSeconds(_fireAfterSec),
			RepeatInterval					= _repeatInterval,
			UserInfo						= _userInfoDict,
			iOSProperties				= _iosProperties,
			AndroidProperties			= androidProperties
		};
		return _notification;
	}

	#endregion
	#region NOTIFICATION_SERVICE_CALLBACKS
	
	/// <summary>
	/// Reached through the static NotificationService events only while this component is enabled.
	/// </summary>
	private void DidLaunchWithLocalNotificationEvent (CrossPlatformNotification _notification)
	{
	}
	
	private void DidLaunchWithRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
	}
	
	private void DidReceiveLocalNotificationEvent (CrossPlatformNotification _notification)
	{
	}
	
	private void DidReceiveRemoteNotificationEvent (CrossPlatformNotification _notification)
	{
	}
	
	private void DidFinishRegisterForRemoteNotificationEvent (string _deviceToken, string _error)
	{
	}

	private void AppendNotificationResult (CrossPlatformNotification _notification)
	{
	}
	#endregion
}
