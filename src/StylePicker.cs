using UnityEngine;
using UnityEngine.SceneManagement;

public class StylePicker : MonoBehaviour 
{

	#region Inspector region
	[SerializeField]
	private string sceneName = default(string);
	#endregion

	#region Public api
	/// <summary>
	/// Button handler
	/// called when the scene transition button is tapped by the player
	/// </summary>
	public void OnTap_LoadScene()
	{
		string styleVal = sceneName;
		// The "game" scene is reported under the label "game_original", while the scene is still
		// loaded under its real name.
		if(styleVal == "game") styleVal = "game_original";

		Analytics.Log(AnalyticEvents.OnPickStyle, new string[]{"Style:" + styleVal});
		SceneManager.LoadScene(sceneName);
	}
	#endregion

}
