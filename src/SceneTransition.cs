using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

///<summary>
/// Used to controll logic for transition between scenes
/// 
/// Attach this script to any scene you would like to have logic for a scene transition
///</summary>

public class SceneTransition : MonoBehaviour 
{
	#region Inspector Fields
	[SerializeField, Header("Debug")]
	private bool debug = default(bool);

	[SerializeField]
	private float transitionWaitTime = 2f;
	[SerializeField, Header("Transition Config")]
	private SceneToLoad sceneToLoad = default(SceneToLoad);

	[SerializeField]
	private bool precache = true;
	#endregion

	#region Member Fields
	private AsyncOperation async;
	private float timer;

	public bool canDoTransition = true;
	#endregion

	/// <summary>
	/// IEnumerator - Entry Point, which loads scene, precaches scene, then invoke allow method after transitionWaitTime
	/// </summary>
	/// <returns>The coroutine enumerator.</returns>
	private IEnumerator Start () 
	{
    // With no connection the next scene is never loaded or precached; the player is sent to the
    // "internet_check" scene by name instead of by build index.
    if(Utils.HasInternetConnection() == false)
    {
      SceneManager.LoadScene("internet_check");
      yield break;
    }

		// The wait is measured from here, so the splash lasts at least transitionWaitTime seconds
		// even if the next scene finishes loading sooner.
		timer = 0;
		if(precache)
		{
			StartCoroutine(PrecacheScene());
		}
		else
		{
			// Without precaching, the load only begins after the wait, so any load time is added
			// on top of transitionWaitTime.
			yield return new WaitForSeconds(transitionWaitTime);
			LoadScene();
		}

	}

	/// <summary>
	/// Update called by Unity per frame
	/// </summary>
	private void Update () 
	{
		timer += Time.deltaTime;
		// Activation waits on all three: the async load being in use, the wait having elapsed, and
		// canDoTransition, which other code can clear to hold the splash open.
		if(precache && timer >= transitionWaitTime && canDoTransition)
		{
			// This runs again every frame once the conditions hold; setting the flag again has no
			// further effect.
			AllowSceneActivation();
		}
	}

	/// <summary>
	/// Loads the scene.
	/// </summary>
	private void LoadScene()
	{
		SceneManager.LoadScene(GetFollowingLevel());
	}

	/// <summary>
	/// Gets the following level according to the scene loading configuration.
	/// </summary>
	/// <returns>The following level.</returns>
	private int GetFollowingLevel()
	{
		switch(sceneToLoad)
		{
			case SceneToLoad.NextScene:
				// Relies on build order: with index 2 active, NextScene loads 3 and PrevScene
				// loads 1.
				return SceneManager.GetActiveScene().buildIndex + 1;
			case SceneToLoad.PrevScene:
				return SceneManager.GetActiveScene().buildIndex - 1;
			default:
				Debug.LogError("undefined sceneToLoad " + sceneToLoad.ToString());
				// Falls back to reloading the active scene so a load still happens.
				return SceneManager.GetActiveScene().buildIndex;
		}
	}

	/// <summary>
	/// Precaches the scene in memory.
	/// </summary>
	private IEnumerator PrecacheScene()
	{
		async = SceneManager.LoadSceneAsync(GetFollowingLevel());
		// The scene loads in the background but stays inactive until Update lets it through, so
		// loading overlaps the wait.
		async.allowSceneActivation = false;
		// Held as long as activation stays blocked, since the operation does not complete until
		// then.
		yield return async;
	}

	/// <summary>
	/// method to allow scene activation after the scene is pre cached in memory
	/// </summary>
	public void AllowSceneActivation()
	{
		async.allowSceneActivation = true;
	}

}
