/*
 * Runs the game's overlay screens and button handlers through one scene-wide instance. Awake
 * publishes the instance and caches the AudioSource. Start hides the screens, and Update works out
 * each frame which bottom controls and which syncing, locked and rankings elements are visible,
 * reading the roulette, faucet, random-values, profile and rankings managers. Button handlers play
 * a tap sound, switch screens, call those managers and log an analytics event. CanSpin combines
 * CanCloseScreen and BlockSpins so spinning stays blocked while any listed overlay is up, and
 * doAutoClaim carries a sign-in-gated claim over to a later CheckAutoClaim call.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.ObscuredTypes;

public class UIListener : MonoBehaviour {
  #region Singleton

  /// <summary>
  /// Awake sets this without checking for an earlier instance, so the last Awake wins. Until then
  /// it is null, and Update itself goes through it for the syncing screen.
  /// </summary>
  public static UIListener Instance = null; // Official implementation of singleton

  void Awake() {
    Instance = this;
    // Every tap handler calls PlayOneShot on this, so the GameObject needs an AudioSource;
    // GetComponent returns null when there is none.
    audioSrc = GetComponent<AudioSource>();
  }

  #endregion Singleton

  #region Ui references

  /// <summary>
  /// Which screen is visible lives only in these objects' active flags; BlockSpins, CanCloseScreen
  /// and OnCloseScreen read activeInHierarchy rather than keeping separate state.
  /// </summary>
  [SerializeField, Header("Screens")]
  GameObject faqScreen;
  [SerializeField]
  GameObject jackpotScreen;
  [SerializeField]
  GameObject bigwinScreen;
  [SerializeField]
  GameObject signInScreen;
  [SerializeField]
  GameObject antiCheatScreen;
  [SerializeField]
  GameObject antiProxyScreen;
  [SerializeField]
  GameObject lockedScreen;
  [SerializeField]
  GameObject transactionOKScreen;
  [SerializeField]
  GameObject transactionFAILScreen;
  [SerializeField]
  GameObject supersonicOKScreen;
  [SerializeField]
  GameObject supersonicFAILScreen;
  [SerializeField]
  GameObject faucetFAILScreen;
  [SerializeField]
  GameObject faucetSynchingScreen;
  [SerializeField]
  GameObject insufficientCurrencyScreen;
  [SerializeField]
  GameObject rateScreen;
  [SerializeField]
  GameObject socialScreen;
  [SerializeField]
  GameObject comingSoonScreen;
  [SerializeField]
  GameObject welcomeBackScreen;
  [SerializeField]
  GameObject autoDismissPopup;
  [SerializeField]
  GameObject moreBitsButtonReminderPopup;
  [SerializeField]
  GameObject rankingsScreen;
  /// <summary>
  /// A component, not a GameObject: it is shown and hidden through OnShowPrizes and queried through
  /// IsShowing, never through SetActive.
  /// </summary>
  [SerializeField]
  UIPrizes prizesScreen;
  [SerializeField]
  GameObject loadingAdScreen;
  public GameObject newVersionScreen;
  public GameObject underMaintenanceScreen;
  public GameObject quitConfirmationScreen;

  [SerializeField, Header("Buttons")]
  GameObject rankingsBtn;
  
  /// <summary>
  /// When false, OnTransacionOKPopup_Click never opens the rate screen, whatever the claim count or
  /// amount.
  /// </summary>
  [SerializeField, Header("Config")]
  bool showRateMe = true;

  [SerializeField, Header("Texts")]
  Text transactionOKText;
  [SerializeField]
  Text transactionFAILText;
  [SerializeField]
  Text supersonicFAILDescText;
  [SerializeField]
  Text faucetFAILErrorCodeText;
  [SerializeField]
  Text autoDismissPopupText;
  [SerializeField]
  Text welcomeBackText;
  [SerializeField]
  Text proxyErrorText;

  [SerializeField, Header("Bottom")]
  GameObject bottomBtns;
  /// <summary>
  /// Update keeps this and bottomBtns mutually exclusive: exactly one of them is active after each
  /// frame.
  /// </summary>
  public GameObject bottomClaimGO;

  [HideInInspector]
  public AudioSource audioSrc;

  [SerializeField, Header("Sfx")]
  AudioClip tapGenericSfx;
  [SerializeField]
  AudioClip tapClaimSfx;
  [SerializeField]
  AudioClip spinningRouletteSfx;
  public AudioClip claimSfx;

  #endregion Ui references

  /// <summary>
  /// Written by ShowTransactionOKScreen and read by the rate-popup check, which needs at least
  /// 1200. The obscured type keeps the value encoded in memory.
  /// </summary>
  private ObscuredDouble lastTransactionAmount = 0;
  /// <summary>
  /// Set to true only in OnClaimReward when sign-in is needed. Every spin handler clears it, and
  /// CheckAutoClaim consumes it once.
  /// </summary>
  private ObscuredBool doAutoClaim = false;
  /// <summary>
  /// Starting one full interval in the past lets the first reminder show at once: with frequency F,
  /// at Time.time 0 the check is 0 &gt;= -F + F, which holds.
  /// </summary>
  private float lastMoreBitsButtonReminderTime = -Const.MoreBitsButtonReminderFrequency;

  /// <summary>
  /// Puts every overlay in a known state before the first Update; only the anti-cheat screen may
  /// start visible.
  /// </summary>
  void Start() {
    // Disable screens
    faqScreen.SetActive(false);
    // Turning it on and straight off in the same frame lets its components run their first enable
    // before any real display.
    jackpotScreen.SetActive(true); // FIXED PROBLEM WITH FIRST GIF DISPLAY
    jackpotScreen.SetActive(false);
    bigwinScreen.SetActive(false);
    transactionOKScreen.SetActive(false);
    transactionFAILScreen.SetActive(false);
    supersonicOKScreen.SetActive(false);
    supersonicFAILScreen.SetActive(false);
    faucetFAILScreen.SetActive(false);
    faucetSynchingScreen.SetActive(false);
    insufficientCurrencyScreen.SetActive(false);
    signInScreen.SetActive(false);
    rateScreen.SetActive(false);
    newVersionScreen.SetActive(false);
    socialScreen.SetActive(false);
    comingSoonScreen.SetActive(false);
    quitConfirmationScreen.SetActive(false);
    underMaintenanceScreen.SetActive(false);
    welcomeBackScreen.SetActive(false);
    autoDismissPopup.SetActive(false);
    moreBitsButtonReminderPopup.SetActive(false);
    // Same on-then-off pass as the jackpot screen.
    rankingsScreen.SetActive(true); // FIXED PROBLEM WITH TEXT CRAP ON SMALL SCREENS
    rankingsScreen.SetActive(false);
    // The GameObject is activated and then hidden through OnShowPrizes(false), so the component's
    // own hide logic runs instead of a plain deactivate.
    prizesScreen.gameObject.SetActive(true);
    prizesScreen.OnShowPrizes(false);
    loadingAdScreen.SetActive(false);

    // The screen starts visible if the profile is already flagged; OnClaimReward also refuses
    // claims for such profiles.
    antiCheatScreen.SetActive(MyProfile.Instance.IsCheater());
    antiProxyScreen.SetActive(false);

  }

  void Update() {
    // BlockSpins counts this overlay, so no spin can start on any frame without a rewarded ad
    // unit.
    loadingAdScreen.SetActive(!AdMgr.HasRewardedAdUnit()); // Disable spins until rewarded AdUnit is ready

    // Make claim buttons visible only when needed
    bool isClaimStateActive = ((RouletteMgr.Instance.State == RouletteState.Reward) || (RouletteMgr.Instance.State == RouletteState.SpinningDoubleOrNothing));
    // The Reward and SpinningDoubleOrNothing states show the claim bar; every other roulette state
    // shows the regular bottom buttons.
    bottomClaimGO.SetActive(isClaimStateActive);
    bottomBtns.SetActive(!isClaimStateActive);

    // The syncing screen is forced on while either check is in progress and off once the random
    // values are OK. In any other case it keeps its current state.
    if (FaucetMgr.Instance.Status == FaucetConnectionStatus.CheckUser_InProgress || RandomValuesMgr.Instance.Status == ConnectionStatus.InProgress) {
      Instance.ShowFaucetSynchingScreen();
    } else if (RandomValuesMgr.Instance.IsValuesOK()) {
      Instance.HideFaucetSynchingScreen();
    }

    // Are we locked?
    if (MyProfile.Instance.GetRemainingTimeLocked().TotalSeconds > 0 && !jackpotScreen.activeInHierarchy && !bigwinScreen.activeInHierarchy) {
      // The locked screen is shown while lock time remains, except while the jackpot or big-win
      // screen is active; otherwise it is hidden every frame.
      ShowLockedScreen();
    } else {
      lockedScreen.SetActive(false);
    }

    // If not locked, and no tickets, Check the time
    if (!FaucetMgr.Instance.IsFaucetConnectionInProgress() && MyProfile.Instance.GetTicketsCount() == 0) {
      // With no faucet call pending and zero tickets, an expired lock resets the tickets on the
      // client, and the faucet is then asked to confirm the user.
      if (MyProfile.Instance.GetRemainingTimeLocked().TotalSeconds <= 0) {
        MyProfile.Instance.ResetTicketsCount(SynchType.FromClient);

        // Ask the Faucet if Elapsed Time was really up
        FaucetMgr.Instance.CheckUser();
      }
    }

    // Rankings button
    if (MyProfile.Instance.IsLoggedIn() && RankingsMgr.Instance.IsRankingsOK()) {
      // Checked every frame, so the button appears or disappears as soon as login or rankings data
      // changes.
      rankingsBtn.SetActive(true);
    } else {
      rankingsBtn.SetActive(false);
    }
  }

  #region Screen visibility handling

  public void ShowJackpotScreen() {
    jackpotScreen.SetActive(true);
  }

  public void ShowBigWinScreen() {
    bigwinScreen.SetActive(true);
  }

  public void ShowLockedScreen() {
    lockedScreen.SetActive(true);
  }

  /// <summary>
  /// The email and device identifiers are logged before the screen opens; the same set is logged
  /// again by OnAntiCheat_OK.
  /// </summary>
  public void ShowAntiCheatScreen() {
    Analytics.Log(AnalyticEvents.OnShowAntiCheatScreen, new string[] {
      "email:" + MyProfile.Instance.GetLoggedInEmail(),
      "deviceModel:" + SystemInfo.deviceModel,
      "deviceName:" + SystemInfo.deviceName,
      "deviceType:" + SystemInfo.deviceType,
      "deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier
    });

    antiCheatScreen.SetActive(true);
  }

  /// <summary>
  /// errorId goes both into the analytics event and into the text shown to the player.
  /// </summary>
  public void ShowAntiProxyScreen(int errorId) {
    Analytics.Log(AnalyticEvents.OnShowAntiProxyScreen, new string[] {
      "errorId:" + errorId,
      "email:" + MyProfile.Instance.GetLoggedInEmail(),
      "deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier
    });

    antiProxyScreen.SetActive(true);
    proxyErrorText.text = "YOUR NETWORK CONNECTION IS NOT SUPPORTED BY THIS GAME. TRY DISABLING YOUR \"PROXY’S FUNCTIONALITY\" OR CHOOSE A DIFFERENT NETWORK AND TRY AGAIN.\n\nERROR: " + errorId.ToString(); 
  }

  /// <summary>
  /// Builds rich text with a formatted amount and appends the email only when it is non-empty. It
  /// then notifies the reward screen of success and stores the amount for the rate-popup threshold.
  /// </summary>
  public void ShowTransactionOKScreen(ObscuredDouble bitCoinsTransfered, string email) {
    transactionOKText.text = "<color=yellow><size=42>GREAT !!!</size>\n\n\n\n" + Utils.GetFormattedNumber(bitCoinsTransfered, NumberType.Generic) + " Satoshis</color>\n" + "<size=30><color=#c0c0c0>have been transfered to</color>\n" + "<color=orange>";
    if (email.Length > 0) {
      transactionOKText.text += email + "</color></size>";
    }
    transactionOKScreen.SetActive(true);
    UIRewardScreen.Instance.OnSuccess();
    lastTransactionAmount = bitCoinsTransfered;
  }

  /// <summary>
  /// A failure is reported only through the reward screen's OnFailed with the error code.
  /// </summary>
  public void ShowTransactionFAILScreen(string errorCode) {
    UIRewardScreen.Instance.OnFailed(errorCode);
  }

  /// <summary>
  /// Jackpot and big-win screens are closed first so the result screen is not stacked with them.
  /// </summary>
  public void ShowSupersonicOKScreen() {
    jackpotScreen.SetActive(false);
    bigwinScreen.SetActive(false);
    supersonicOKScreen.SetActive(true);
  }

  /// <summary>
  /// Also closes the faucet failure screen, so only one failure screen stays active.
  /// </summary>
  public void ShowSupersonicFAILScreen(string errorDescriptionStr) {
    faucetFAILScreen.SetActive(false);
    jackpotScreen.SetActive(false);
    bigwinScreen.SetActive(false);
    supersonicFAILDescText.text = errorDescriptionStr;
    supersonicFAILScreen.SetActive(true);
  }

  public void ShowFaucetFAILScreen(string errorCodeStr) {
    jackpotScreen.SetActive(false);
    bigwinScreen.SetActive(false);
    // A blacklisted-user code is replaced by a readable instruction; any other code is shown raw
    // after "Error: ".
    if (errorCodeStr == Const.SERVERERROR_UserBlacklisted) {
      faucetFAILErrorCodeText.text = "Please use a different email";
    } else {
      faucetFAILErrorCodeText.text = "Error: " + errorCodeStr;
    }
    faucetFAILScreen.SetActive(true);
  }

  public void ShowFaucetSynchingScreen() {
    faucetSynchingScreen.SetActive(true);
  }

  public void HideFaucetSynchingScreen() {
    faucetSynchingScreen.SetActive(false);
  }

  public void ShowInsufficientCurrencyScreen() {
    insufficientCurrencyScreen.SetActive(true);
  }

  public void ShowNewVersionScreen() {
    newVersionScreen.SetActive(true);
  }

  void ShowSocialScreen() {
    socialScreen.SetActive(true);
  }

  public void ShowComingSoon() {
    comingSoonScreen.SetActive(true);
  }

  public void ShowUnderMaintenanceScreen() {
    underMaintenanceScreen.SetActive(true);
  }

  /// <summary>
  /// Turning it off before on makes a repeat call while it is visible restart whatever the popup
  /// does on enable.
  /// </summary>
  public void ShowAutoDismissPopup(string text) {
    autoDismissPopup.SetActive(false);
    autoDismissPopup.SetActive(true);
    autoDismissPopupText.text = text;
  }

  /// <summary>
  /// Stores the show time that TryToShowMoreBitsReminder throttles against.
  /// </summary>
  void ShowMoreBitsButtonReminderPopup() {
    lastMoreBitsButtonReminderTime = Time.time;
    moreBitsButtonReminderPopup.SetActive(true);
  }

  /// <summary>
  /// The screen always opens, but data is requested only when NeedRefresh is set. The flag is
  /// cleared before the request, so reopening does not request again until something sets it.
  /// </summary>
  public void ShowRankingsScreen(RankingsCallType rankingsCallType) {
    // Enable rankings screen
    rankingsScreen.SetActive(true);

    // Check if Rankings needs to be updated
    if (RankingsMgr.Instance.NeedRefresh) {
      RankingsMgr.Instance.NeedRefresh = false;
      RankingsMgr.Instance.GetRankings(rankingsCallType);
    }
  }

  public void CloseRankingsScreen() {
    rankingsScreen.SetActive(false);
  }

  /// <summary>
  /// The text reference may be unassigned; Unity's object-to-bool check skips the message then, and
  /// the screen still shows.
  /// </summary>
  public void ShowWelcomeBackScreen(int earnedByReferral) {
    // Enable welcomeBackScreen
    welcomeBackScreen.SetActive(true);

    // Adapt message
    if (welcomeBackText) {
      welcomeBackText.text = "<size=70>Welcome Back!!!</size>\n\n\n" +
                             "You've earned\n" +
                             "<color=yellow><size=70>" + Utils.GetFormattedNumber(earnedByReferral, NumberType.Generic) + "</size>" +
                             " <size=55>Satoshis</size></color>\n" +
                             "<size=40>thanks to your friends!</size>" +
                             "<size=70>\n\nAwesome!!</size>\n\n\n" +
                             "<size=40>Keep inviting friends and win "+
                             "more bitcoins while taking a nap!</size>";
    }
  }

  #endregion Screen visibility handling

  #region Helpers

  /// <summary>
  /// Covers overlays that block spins even without a close button, such as syncing, loading-ad,
  /// jackpot, big-win and new-version. Several others are in both this list and CanCloseScreen.
  /// </summary>
  public ObscuredBool BlockSpins() {
    return (
      jackpotScreen.activeInHierarchy ||
      bigwinScreen.activeInHierarchy ||
      transactionOKScreen.activeInHierarchy ||
      transactionFAILScreen.activeInHierarchy ||
      supersonicOKScreen.activeInHierarchy ||
      supersonicFAILScreen.activeInHierarchy ||
      faucetFAILScreen.activeInHierarchy ||
      faucetSynchingScreen.activeInHierarchy || // Is also blocking clicks on the GatchaPress method
      rateScreen.activeInHierarchy ||
      welcomeBackScreen.activeInHierarchy ||
      newVersionScreen.activeInHierarchy ||
      prizesScreen.IsShowing() ||
      loadingAdScreen.activeInHierarchy
    );
  }

  /// <summary>
  /// Returns false when any overlay from either list is active; the bool results convert implicitly
  /// to ObscuredBool.
  /// </summary>
  public ObscuredBool CanSpin() {
    // First to check are close screens
    if (CanCloseScreen()) {
      return false; // Blocked
    }

    // Then check Blockers that have no close buttons
    if (BlockSpins()) {
      return false; // Blocked
    }

    // Ok, can spin
    return true;
  }

  /// <summary>
  /// CanSpin uses this as its first check. The anti-cheat and anti-proxy screens are not listed
  /// here, although OnCloseScreen can close them.
  /// </summary>
  public bool CanCloseScreen() {
    return (
      faqScreen.activeInHierarchy ||
      insufficientCurrencyScreen.activeInHierarchy ||
      transactionOKScreen.activeInHierarchy ||
      transactionFAILScreen.activeInHierarchy ||
      supersonicOKScreen.activeInHierarchy ||
      supersonicFAILScreen.activeInHierarchy ||
      faucetFAILScreen.activeInHierarchy ||
      rateScreen.activeInHierarchy ||
      welcomeBackScreen.activeInHierarchy ||
      socialScreen.activeInHierarchy ||
      comingSoonScreen.activeInHierarchy ||
      moreBitsButtonReminderPopup.activeInHierarchy ||
      rankingsScreen.activeInHierarchy ||
      prizesScreen.IsShowing() ||
      quitConfirmationScreen.activeInHierarchy ||
      signInScreen.activeInHierarchy
    );
  }

  /// <summary>
  /// Notifications are scheduled before Application.Quit ends the app.
  /// </summary>
  public void OnQuit() {
      NotificationsMgr.Instance.CreateAllNotifications();
      Application.Quit();
  }

  #endregion Helpers

  #region Buttons

  #region Spin screen

  /// <summary>
  /// Each call closes only the first active overlay in this order, so stacked overlays need one tap
  /// each. With nothing else open and the claim bar up in Reward state, a tap sends the roulette
  /// back to Idle.
  /// </summary>
  public void OnCloseScreen() {
    audioSrc.PlayOneShot(tapGenericSfx);
    if (quitConfirmationScreen.activeInHierarchy) {
      quitConfirmationScreen.SetActive(false);
    } else if (signInScreen.activeInHierarchy) {
      signInScreen.SetActive(false);
    } else if (moreBitsButtonReminderPopup.activeInHierarchy) {
      moreBitsButtonReminderPopup.SetActive(false);
    } else if (comingSoonScreen.activeInHierarchy) {
      comingSoonScreen.SetActive(false);
    } else if (socialScreen.activeInHierarchy) {
      socialScreen.SetActive(false);
    } else if (faucetFAILScreen.activeInHierarchy) {
      faucetFAILScreen.SetActive(false);
    } else if (welcomeBackScreen.activeInHierarchy) {
      welcomeBackScreen.SetActive(false);
      // Closing the welcome-back or rankings screen may chain into the more-bits reminder.
      TryToShowMoreBitsReminder();
    } else if (rankingsScreen.activeInHierarchy) {
      rankingsScreen.SetActive(false);
      TryToShowMoreBitsReminder();
    } else if (antiCheatScreen.activeInHierarchy) {
      antiCheatScreen.SetActive(false);
    } else if (antiProxyScreen.activeInHierarchy) {
      antiProxyScreen.SetActive(false);
    } else if (rateScreen.activeInHierarchy) {
      rateScreen.SetActive(false);
      
    // "OK" Screens
    } else if (transactionFAILScreen.activeInHierarchy) {
      transactionFAILScreen.SetActive(false);
    } else if (insufficientCurrencyScreen.activeInHierarchy) {
      insufficientCurrencyScreen.SetActive(false);
    } else if (UIRewardScreen.Instance.isActiveAndEnabled && (UIRewardScreen.Instance.State == RewardScreenState.Failed || UIRewardScreen.Instance.State == RewardScreenState.Success)) {
      UIRewardScreen.Instance.gameObject.SetActive(false);
      AdMgr.OnShowInterstitial();
    } else if (supersonicFAILScreen.activeInHierarchy) {
      supersonicFAILScreen.SetActive(false);
    } else if (supersonicOKScreen.activeInHierarchy) {
      supersonicOKScreen.SetActive(false);
      AdMgr.OnShowInterstitial();
    } else if (faqScreen.activeInHierarchy) {
      faqScreen.SetActive(false);
    } else if (prizesScreen.IsShowing()) {
      prizesScreen.OnShowPrizes(false);
    } else if (jackpotScreen.activeInHierarchy || bigwinScreen.activeInHierarchy) {
      jackpotScreen.SetActive(false);
      bigwinScreen.SetActive(false);
    } else if (bottomClaimGO.activeInHierarchy && RouletteMgr.Instance.State == RouletteState.Reward) {
      RouletteMgr.Instance.State = RouletteState.Idle;
    }
  }

  /// <summary>
  /// Throttled by time: if the reminder last showed at time t, it may show again from t +
  /// MoreBitsButtonReminderFrequency, and only while locked and with the offerwall button active.
  /// </summary>
  void TryToShowMoreBitsReminder() {
    if (Time.time >= lastMoreBitsButtonReminderTime + Const.MoreBitsButtonReminderFrequency) {
      if (MyProfile.Instance.GetRemainingTimeLocked().TotalSeconds > 0 && BottomButtons.Instance.IsOfferwallButtonActive()) {
        ShowMoreBitsButtonReminderPopup();
      }
    }
  }

#endregion Spin screen

  public void OnShowFAQ() {
    audioSrc.PlayOneShot(tapGenericSfx);

    faqScreen.SetActive(true);
    Analytics.Log(AnalyticEvents.OnShowFAQ);
  }

  public void OnHideFAQ() {
    audioSrc.PlayOneShot(tapGenericSfx);

    faqScreen.SetActive(false);
  }

  /// <summary>
  /// The button id is logged as two digits, for example 7 becomes "07".
  /// </summary>
  public void OnFAQButton(int btnId) {
    audioSrc.PlayOneShot(tapGenericSfx);

    FAQMgr.Instance.OnShowDescription(btnId);
    Analytics.Log(AnalyticEvents.OnFAQButton, new string[] { "button:" + btnId.ToString("00") });
  }

  public void OnFAQDescTap() {
    // Only description 6 reacts to a tap; any other description ignores it without a sound.
    if (FAQMgr.Instance.currentDescriptionId == 6) {
      audioSrc.PlayOneShot(tapGenericSfx);

      Application.OpenURL(Const.XapoWorldURL);
    }
  }

  /// <summary>
  /// Clearing doAutoClaim first stops a sign-in started earlier from claiming after this new spin.
  /// A blocked faucet shows its last error and no spin or count happens.
  /// </summary>
  public void OnAdFreeSpin() {
    doAutoClaim = false;
    if (FaucetMgr.Instance.IsFaucetConnectionBlocked()) {
      FaucetMgr.Instance.ShowLastErrorPopup();
      return;
    }

    MyProfile.Instance.IncreaseSpinsCountInSession();

    SfxMgr.Instance.OnPlaySfx(SfxType.GatchaPress);
    Gatcha.Instance.PressHandle(SpinType.Spin);

    Analytics.Log(AnalyticEvents.OnAdFreeSpin, new string[] { "LostReward:" + MyProfile.Instance.GetCurrency() });
  }

  /// <summary>
  /// The spin is not started here; it goes through the rewarded ad request with the FreeSpin type.
  /// </summary>
  public void OnAdSpin() {
    doAutoClaim = false;
    SfxMgr.Instance.OnPlaySfx(SfxType.GatchaPress);

    AdMgr.OnShowRewardedAdUnit(RewardedAdType.FreeSpin);

    Analytics.Log(AnalyticEvents.OnAdSpin);
  }

  public void OnDoubleOrNothing() {
    doAutoClaim = false;
    audioSrc.PlayOneShot(tapGenericSfx);
    SfxMgr.Instance.OnPlaySfx(SfxType.PrizeWaitForIt);
    Gatcha.Instance.PressHandle(SpinType.DoubleOrNothing);

    Analytics.Log(AnalyticEvents.OnDoubleOrNothing, new string[] { "Reward:" + MyProfile.Instance.GetCurrency() });
  }

  public void OnVideoWatch_FreeDON() {
    audioSrc.PlayOneShot(tapGenericSfx);

    AdMgr.OnShowRewardedAdUnit(RewardedAdType.FreeDoubleOrNothing);

    Analytics.Log(AnalyticEvents.OnVideoWatch_FreeDON);
  }

  public void OnMoreGames() {
    audioSrc.PlayOneShot(tapGenericSfx);

    Analytics.Log(AnalyticEvents.OnMoreGames);
  }

  public void OnBuyWithBits() {
    audioSrc.PlayOneShot(tapGenericSfx);
    Application.OpenURL(Const.XapoWorldURL);

    Analytics.Log(AnalyticEvents.OnBuyWithBits);
  }

  /// <summary>
  /// Does nothing, not even a sound, when the profile may not open the offerwall; otherwise it also
  /// closes the reminder popup.
  /// </summary>
  public void OnOfferWall() {
    if (!MyProfile.Instance.CanShowOfferwall()) {
      return;
    }

    moreBitsButtonReminderPopup.SetActive(false);
    audioSrc.PlayOneShot(tapGenericSfx);
    Supersonic.Agent.showOfferwall();
    Analytics.Log(AnalyticEvents.OnOfferWall);
  }

  #region Login screen

  public void OnLoginOrSignIn() {
    audioSrc.PlayOneShot(tapGenericSfx);
    signInScreen.SetActive(true);
    Analytics.Log(AnalyticEvents.OnSignIn);
  }

  public void OnSignIn_Cancel() {
    audioSrc.PlayOneShot(tapGenericSfx);
    signInScreen.SetActive(false);
    Analytics.Log(AnalyticEvents.OnSignIn_Cancel);
  }

  public void OnSignIn_OK() {
    // An invalid email returns silently, with no sound, and the sign-in screen stays open.
    if (!Utils.IsEmail(SignInPanel.Instance.GetTargetEmail())) {
      return;
    }

    audioSrc.PlayOneShot(tapGenericSfx);
    MyProfile.Instance.SetLoggedInEmail(SignInPanel.Instance.GetTargetEmail());
    signInScreen.SetActive(false);
    Analytics.Log(AnalyticEvents.OnSignIn_OK, new string[] { "email:" + MyProfile.Instance.GetLoggedInEmail() });
  }

  #endregion Login screen

  public void OnAntiCheat_OK() {
    audioSrc.PlayOneShot(tapGenericSfx);
    
    Analytics.Log(AnalyticEvents.OnAntiCheat_OK, new string[] { 
      "email:" + MyProfile.Instance.GetLoggedInEmail(),
      "deviceModel:" + SystemInfo.deviceModel,
      "deviceName:" + SystemInfo.deviceName,
      "deviceType:" + SystemInfo.deviceType,
      "deviceUniqueIdentifier: " + SystemInfo.deviceUniqueIdentifier
    });
    
    // OnCloseScreen plays a second tap sound and closes the first screen in its priority order,
    // which is the anti-cheat screen only if no earlier-listed screen is open.
    OnCloseScreen();
}
  /// <summary>
  /// Consumes the flag exactly once, and claims only when the ticket count is between 1 and
  /// MaxTickets inclusive.
  /// </summary>
  public void CheckAutoClaim() {
    if (doAutoClaim) {
      doAutoClaim = false;
      if (MyProfile.Instance.GetTicketsCount() > 0 && MyProfile.Instance.GetTicketsCount() <= Const.MaxTickets) {
        OnClaimReward();
      }
    }
  }

  /// <summary>
  /// The guards run in order: blocked faucet shows the last error, a flagged profile returns
  /// silently, and a missing login arms doAutoClaim and opens sign-in. Only then does the claim go
  /// ahead.
  /// </summary>
  public void OnClaimReward() {
    if (FaucetMgr.Instance.IsFaucetConnectionBlocked()) {
      FaucetMgr.Instance.ShowLastErrorPopup();
      return;
    }

    if (MyProfile.Instance.IsCheater()) { 
      return;
    }

    // Check if Login is required (for first time)
    if (MyProfile.Instance.IsLoggedIn() == false) {
      audioSrc.PlayOneShot(tapGenericSfx);

      // Do autoclaim after a successfull login
      doAutoClaim = true;

      // Show 'Login' screen
      signInScreen.SetActive(true);
      return;
    }

    // Setting Idle here makes the next Update hide the claim bar and show the bottom buttons
    // again.
    audioSrc.PlayOneShot(tapClaimSfx);

    // Disable double or nothing and other bottom btns
    RouletteMgr.Instance.State = RouletteState.Idle;

    // Log
    MyProfile.Instance.IncreaseClaimCount();

    // Notify the Faucet on transaction
    FaucetMgr.Instance.Payment(MyProfile.Instance.GetCurrency());

    // Update Lucky meter
    if (MyProfile.Instance.GetLuckyMeter() == 1.0f) {
      MyProfile.Instance.LuckyMeterReset();
    } else {
      MyProfile.Instance.LuckyMeterIncrease();
    }

    // Range with float bounds includes both ends, so the roll is roughly even between big-win and
    // jackpot. The choice does not depend on the reward amount.
    if (UnityEngine.Random.Range(0.0f, 1.0f) < 0.5f) {
      Instance.ShowBigWinScreen();
    } else {
      Instance.ShowJackpotScreen();
    }

    Analytics.Log(AnalyticEvents.OnClaimReward, new string[] { 
      "ClaimCount:" + MyProfile.Instance.GetClaimCount(),
      "Reward:" + MyProfile.Instance.GetCurrency(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail()
    });
  }

  public void OnRate_OK() {
    audioSrc.PlayOneShot(tapGenericSfx);

    rateScreen.SetActive(false);
    MyProfile.Instance.RateApp(true);

    Analytics.Log(AnalyticEvents.OnRateOK, new string[] { "ClaimCount:" + MyProfile.Instance.GetClaimCount() });
  }

  public void OnRate_CANCEL() {
    audioSrc.PlayOneShot(tapGenericSfx);

    rateScreen.SetActive(false);
    MyProfile.Instance.RateApp(false);

    Analytics.Log(AnalyticEvents.OnRateCANCEL, new string[] { "ClaimCount:" + MyProfile.Instance.GetClaimCount() });
  }

  #region TransacionOK screen

  /// <summary>
  /// The rate popup opens only with showRateMe on, no earlier rate popup, a last amount of at least
  /// 1200 and more than 3 claims. For example, 1500 on the fourth claim opens it, and rankings are
  /// then skipped this time.
  /// </summary>
  public void OnTransacionOKPopup_Click() {
    audioSrc.PlayOneShot(tapGenericSfx);
    OnCloseScreen();

    // Check if we show the 'Rate me' popup
    if (showRateMe && !MyProfile.Instance.HasShownRatePopup() && lastTransactionAmount >= 1200d && MyProfile.Instance.GetClaimCount() > 3) {
      rateScreen.SetActive(true);  
    }

    // Check if Rankings is available
    if (!rateScreen.activeInHierarchy) { // Only if rate screen is not being shown
      // Rankings are offered after a claim only while the profile is locked and no rankings
      // connection error has been seen.
      if (MyProfile.Instance.GetRemainingTimeLocked().TotalSeconds > 0 && !RankingsMgr.Instance.ConectionErrorDetected) {
        ShowRankingsScreen(RankingsCallType.OnClaim);
      }
    }
  }

    #endregion TransacionOK screen

  #region Social

  public void OnSocialTap() 
  {
    // Closing welcome-back first keeps it from staying under the social screen.
    welcomeBackScreen.SetActive(false);
    audioSrc.PlayOneShot(tapGenericSfx);
    ShowSocialScreen();

    Analytics.Log(AnalyticEvents.OnSocialButtonTap, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  public void OnSocialFB() {
    audioSrc.PlayOneShot(tapGenericSfx);
    
    // INVITE FRIENDS
    FacebookMgr.Instance.AndroidInvite();

    socialScreen.SetActive(false);

    Analytics.Log(AnalyticEvents.OnSocialFBTap, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "FBLink:" + MyProfile.Instance.GetFbLink(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  public void OnSocialTW() {
    audioSrc.PlayOneShot(tapGenericSfx);
    socialScreen.SetActive(false);
    CPNPAgent.Instance.Tweet();

    Analytics.Log(AnalyticEvents.OnSocialTWTap, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  public void OnSocialMail() {
    audioSrc.PlayOneShot(tapGenericSfx);
    socialScreen.SetActive(false);

    // "%0A%0A" is two URL-encoded line breaks between the share message and the link in the mailto
    // body.
    var subjectStr = "Let's get some Bitcoins together";
    var bodyStr = Utils.GetShareMsg(ShareChannel.Email);
    bodyStr += "%0A%0A" + Utils.GetShareLink(ShareChannel.Email);
    Application.OpenURL("mailto:?subject=" + subjectStr + "&body=" + bodyStr);

    Analytics.Log(AnalyticEvents.OnSocialMailTap, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  public void OnCopyLinksToClipboard() {
    Utils.CopyLinksToClipboard();

    Analytics.Log(AnalyticEvents.OnSocialCopyToClipboard, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  #endregion Social
  public void OnDownloadNewVersion() {
    audioSrc.PlayOneShot(tapGenericSfx);

    Analytics.Log(AnalyticEvents.OnForcedUpdateTap);

    // A link supplied by SanityCheckMgr wins; an empty one falls back to the Android rate link.
    if (SanityCheckMgr.Instance.LinkStr != string.Empty)
    {
        Application.OpenURL(SanityCheckMgr.Instance.LinkStr);
    }
    else
    {
        Application.OpenURL(Const.RateLinkAndroid);
    }
  }

  #region Welcome back screen

  /// <summary>
  /// Goes straight from welcome-back to the social screen, without a tap sound and without the
  /// reminder check that OnCloseScreen adds.
  /// </summary>
  public void OnInviteFriends_OK() {
    welcomeBackScreen.SetActive(false);
    ShowSocialScreen();

    Analytics.Log(AnalyticEvents.OnSocialInviteMorePopup_OK, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  public void OnInviteFriends_Cancel() {
    welcomeBackScreen.SetActive(false);

    Analytics.Log(AnalyticEvents.OnSocialInviteMorePopup_Cancel, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  #endregion Welcome back screen

  #region Rankings

  /// <summary>
  /// Opens rankings with the OnButtonTap call type, so a refresh, if due, is requested as a button
  /// tap rather than an OnClaim call.
  /// </summary>
  public void OnRankings() {
    audioSrc.PlayOneShot(tapGenericSfx);

    ShowRankingsScreen(RankingsCallType.OnButtonTap);

    Analytics.Log(AnalyticEvents.OnRankings, new string[] { 
      "Version:" + Utils.GetAppVersion(),
      "Email:" + MyProfile.Instance.GetLoggedInEmail(),
      "Referral:" + MyProfile.Instance.GetReferral(),
      "ClaimCount:" + MyProfile.Instance.GetClaimCount()
    });
  }

  #endregion Rankings

  #endregion Buttons
}
