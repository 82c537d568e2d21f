/*
 * Keeps the Facebook SDK initialised and activated. Awake and each resume from pause call
 * FB.ActivateApp, or FB.Init when the SDK is not yet initialised; Init's completion callback then
 * activates the app. While the SDK hides Unity, time scale is set to 0, and it is set back to 1
 * when the game is shown again.
 */
using UnityEngine;
using Facebook.Unity;
using CodeStage.AntiCheat.ObscuredTypes;
using System;

public class FacebookMgr : MonoBehaviour {

	#region UNITY_FIELDS
	[SerializeField]
	private bool debug = true;
	// Instance
	public static FacebookMgr Instance = null;
	#endregion

	#region UNITY_CALLBACKS
	void Awake() {
		Instance = this;
		if (FB.IsInitialized) {
			FB.ActivateApp ();
		} else {
			FBInit ();
		}
	}
	void OnApplicationPause(bool pauseStatus) {
		// A false pauseStatus means the app is resuming; pausing itself does nothing here.
		if (!pauseStatus) {
			if (FB.IsInitialized) {
				FB.ActivateApp ();
			} else {
				FBInit ();
			}
		}
	}
	#endregion

	#region PUBLIC_METHODS
	private void FBInit() {
		FB.Init (OnInitCompleteCallback, OnHideUnityCallback);
	}
	public void AndroidInvite () {
		// An invite is sent only when the profile link is non-empty and is not the server error
		// marker.
		if (MyProfile.Instance.GetFbLink () != string.Empty &&
			MyProfile.Instance.GetFbLink () != Const.SERVERERROR_FBLink_Error) {
			FacebookDelegate<IAppInviteResult> callback = this.handleResult;
			FB.Mobile.AppInvite(new Uri(MyProfile.Instance.GetFbLink()) , null ,  callback);
		}
	}
	public void AndroidInviteCustomImage () {

	}
	public void IOSInvite () {
	}
	public void IOSInviteCustomImage () {

	}
	#endregion

	#region INVITE_CALLBACKs
	public void OnInitCompleteCallback() {
		FB.ActivateApp ();
	}

	private void OnAuthCallback(IResult result) {
	}

	private void OnHideUnityCallback(bool isGameShown){
		if (!isGameShown) {
			Time.timeScale = 0;
		} else {
			Time.timeScale = 1;
		}
	}

	protected void handleResult(IResult result) {
	}
	#endregion
}
