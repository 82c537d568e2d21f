/*
 * Shows the profile's remaining lock time as a formatted time span, refreshed every frame so the
 * countdown stays current.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLockedWaitTime : MonoBehaviour
{
	private Text text;

	private void Awake ()
	{
		text = GetComponent<Text> ();
	}

	private void Update ()
	{
		UpdateText ();
	}

	private void UpdateText ()
	{
		var remainingTimeLocked = MyProfile.Instance.GetRemainingTimeLocked();
		text.text = Utils.GetFormattedTimeSpan (remainingTimeLocked);
	}
}
