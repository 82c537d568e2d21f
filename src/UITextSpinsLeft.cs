using UnityEngine;
using UnityEngine.UI;

public class UITextSpinsLeft : MonoBehaviour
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
		// Only written while Idle or Reward, so the label keeps its last value mid-spin.
		if (RouletteMgr.Instance.State == RouletteState.Idle || RouletteMgr.Instance.State == RouletteState.Reward ) {
			// E.g. 5 spins per video and 2 spun this session show "3/5".
			var spinsLeft = Const.NumSpinsForVideoWatch - MyProfile.Instance.GetSpinsCountInSession();
			text.text = spinsLeft + "/" + Const.NumSpinsForVideoWatch;
		}
	}
}
