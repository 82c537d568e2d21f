/*
 * Shows the logged-in email each frame, falling back to the inspector-set default text when logged
 * out.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextLoginTitle : MonoBehaviour
{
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
			text.text = MyProfile.Instance.GetLoggedInEmail();
		else
			text.text = defaultText;
	}
}
