/*
 * Shows the lucky meter as a percentage every frame, or a prompt to spin while it is zero or
 * below.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLuckyMeterPerc : MonoBehaviour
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
		if (MyProfile.Instance.GetLuckyMeter() > 0) {
			// Both branches scale the meter by 100 and print it without decimals.
			if (MyProfile.Instance.GetLuckyMeter() < 10)
				text.text = (MyProfile.Instance.GetLuckyMeter () * 100).ToString ("0") + "%";
			else
				text.text = (MyProfile.Instance.GetLuckyMeter () * 100).ToString ("00") + "%";
		} else {
			text.text = "SPIN TO INCREASE LUCKY METER";
		}

	}
}
