/*
 * At Start it uses the CPNPAgent singleton to cancel scheduled local notifications and clear shown
 * ones. CreateAllNotifications schedules a refill reminder and five return reminders, with each
 * delay given in seconds.
 */
using UnityEngine;
using System;

/// <summary>
/// Local notifications: cleared when the game starts, scheduled when the player quits.
/// </summary>
public class NotificationsMgr : MonoBehaviour
{
	public static NotificationsMgr Instance = null;

	/// <summary>
	/// One day is 86400 seconds, so the reminders fire 1, 2, 7, 15 and 30 days after scheduling.
	/// </summary>
	private const long Day = 24 * 60 * 60;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		CPNPAgent.Instance.CancelAllLocalNotifications();
		CPNPAgent.Instance.ClearNotifications();
	}

	public void CreateAllNotifications()
	{
		TimeSpan locked = MyProfile.Instance.GetRemainingTimeLocked();
		// The refill reminder is scheduled only while the lock lasts. Rounding up keeps it from
		// firing early: 90.2 seconds left gives 91.
		if (locked.TotalSeconds > 0)
			CPNPAgent.Instance.ScheduleNotification(NotificationId.TicketsRefilled, "Your claims are refilled! Come back and spin!", (long)Math.Ceiling(locked.TotalSeconds));

		CPNPAgent.Instance.ScheduleNotification(NotificationId.WheelIsOpen, "The Gatcha is open! Spin for free satoshis!", Day);
		CPNPAgent.Instance.ScheduleNotification(NotificationId.DeadUserD2, "Free satoshis are waiting for you!", 2 * Day);
		CPNPAgent.Instance.ScheduleNotification(NotificationId.DeadUserD7, "Your lucky meter misses you! Come back and spin.", 7 * Day);
		CPNPAgent.Instance.ScheduleNotification(NotificationId.DeadUserD15, "Don't leave your satoshis behind! Spin now.", 15 * Day);
		CPNPAgent.Instance.ScheduleNotification(NotificationId.DeadUserD30, "We miss you! Come back for free Bitcoins.", 30 * Day);
	}
}
