/*
 * Rewrites the attached Text every frame with the remaining ticket count over Const.MaxTickets.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextClaimsLeft : MonoBehaviour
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
		var ticketsLeft = MyProfile.Instance.GetTicketsCount();
		text.text = "CLAIMS LEFT " + ticketsLeft + "/" + Const.MaxTickets;
	}
}
