/*
 * Polls Utils.HasInternetConnection every frame to update the status text and enable the retry
 * button. When Retry is called and a connection exists, it lets the scene transition proceed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInternetCheck : MonoBehaviour
{
	[SerializeField]
	private SceneTransition sceneTransition;

	[SerializeField]
	private Text internetStatusText;

	[SerializeField]
	private Button retryButton;

	private bool hasInternet;

	public void Retry()
	{
		// Without a connection, Retry does nothing.
		if (Utils.HasInternetConnection())
		{
			sceneTransition.canDoTransition = true;
		}
	}


	private void Update()
	{
		hasInternet = Utils.HasInternetConnection();

		if (hasInternet)
		{
			retryButton.interactable = true;
			internetStatusText.text = "INTERNET OK";
			internetStatusText.color = Color.green;
		}
		else
		{
			retryButton.interactable = false;
			internetStatusText.text = "NO INTERNET";
			internetStatusText.color = Color.red;
		}
	}
}
