/*
 * Swaps the Text each frame between a fixed transfer notice and a default.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLoginSubtitle : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector; shown while logged out.
	/// </summary>
	[SerializeField]
	private string defaultText;

	private Text text;

	private void Awake ()
	{
		text = GetComponent<Text> ();
	}

	private void Update ()
	{
		if(MyProfile.Instance.IsLoggedIn())
			text.text = "Bitcoins will be transfered to this address";
		else
			text.text = defaultText;
	}
}
