/*
 * Shows the prize-transfer screen in three states: waiting, success and failure. Each activation
 * resets it to waiting through OnEnable. OnSuccess or OnFailed then switch the state. Each state
 * shows only its own effect group, sets the caption and toggles the loading, success and failed
 * objects. A tap does something only in the success state.
 */
using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.Detectors;

// screen telling player his/her prize is being sent, also if prize sending failed, or success
public class UIRewardScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; if more than one instance wakes, the last one is kept.
    /// </summary>
    public static UIRewardScreen Instance = null;
    /// <summary>
    /// Exposes the current state read-only; SetState is the only place that changes it.
    /// </summary>
    public RewardScreenState State { get { return state; } }
    private RewardScreenState state;
    
    #region SerializedFields
    [Header("Vfx")]
    [SerializeField] private GameObject[] enableVFX;
    [SerializeField] private GameObject[] successVFX;
    [SerializeField] private GameObject[] failedVFX;

    [Header("Config")]
    [SerializeField] private GameObject loadingGO;
    [SerializeField] private GameObject successGO;
    [SerializeField] private GameObject failedGO;
    [SerializeField] private Text descText;

    // texts
    [Header("Texts")]
    [SerializeField] private string waitText = "WAIT A BIT WHILE WE TRANSFER YOUR PRIZE...";
    [SerializeField] private string successText = "YOUR PRIZE WAS SUCCESSFULLY TRANSFERED!";
    [SerializeField] private string failedText = "AN ERROR OCCURRED, WE WILL LOOK INTO IT AND TRANSFER YOUR PRIZE MANUALLY.";
    #endregion
    #region PrivateFields
    private Animator descTextAnimator;
    /// <summary>
    /// Built by OnFailed and read by the Failed branch of SetState.
    /// </summary>
    private string failedTextWithError;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        Instance = this;
        // The description text must carry an Animator; it runs while waiting and stops once a
        // result is shown.
        descTextAnimator = descText.GetComponent<Animator>();
    }

    private void Update()
    {
    }

    /// <summary>
    /// Unity calls Awake before the first OnEnable, so descTextAnimator is ready here. Every
    /// re-activation returns to the waiting state.
    /// </summary>
    private void OnEnable()
    {
        SetState(RewardScreenState.Enable);
    }
    #endregion

    #region Button Clicks
    public void OnRewardScreenTap()
    {
        // Taps while waiting or after a failure are ignored.
        if (State == RewardScreenState.Success)
        {
            UIListener.Instance.OnTransacionOKPopup_Click();
        }
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Set the new state, and enable/disable VFX
    /// </summary>
    /// <param name="newState"></param>
    private void SetState(RewardScreenState newState)
    {
        // The state is stored before the switch so State reports the new value even for a value
        // with no case.
        state = newState;

        switch(state)
        {
            case RewardScreenState.Enable:
                ShowFx(enableVFX);
                descText.text = waitText;
                descTextAnimator.enabled = true;
                // Closes the prizes panel only if one exists, using Unity's object truth test.
                if(UIPrizes.Instance)
                {
                    UIPrizes.Instance.OnShowPrizes(false);
                }
                loadingGO.SetActive(true);
                successGO.SetActive(false);
                failedGO.SetActive(false);
            break;
            case RewardScreenState.Success:
                ShowFx(successVFX);
                descText.text = successText;
                descText.color = Color.white;
                descTextAnimator.enabled = false;
                loadingGO.SetActive(false);
                failedGO.SetActive(false);
                successGO.SetActive(true);
            break;
            case RewardScreenState.Failed:
                ShowFx(failedVFX);
                // Relies on OnFailed having built failedTextWithError just before this call.
                descText.text = failedTextWithError;
                descText.color = Color.white;
                descTextAnimator.enabled = false;
                loadingGO.SetActive(false);
                successGO.SetActive(false);
                failedGO.SetActive(true);
            break;
        }
    }

    private void HideAllFx()
    {
        HideFx(enableVFX);
        HideFx(successVFX);
        HideFx(failedVFX);
    }

    private void HideFx(GameObject[] vfx)
    {
        for (int i = 0; i < vfx.Length; i++)
        {
            vfx[i].SetActive(false);
        }
    }

    /// <summary>
    /// Hides every group first, so the effects of the previous state never stay on.
    /// </summary>
    private void ShowFx(GameObject[] vfx)
    {
        HideAllFx();
        for (int i = 0; i < vfx.Length; i++)
        {
            vfx[i].SetActive(true);
        }
    }
    #endregion

    #region Receive notifications from PrizeSender
    public void OnSuccess()
    {
        SetState(RewardScreenState.Success);
    }

    /// <summary>
    /// For example, OnFailed("404") shows the failure message, a blank line, then "ERROR: 404". The
    /// text is built before SetState reads it.
    /// </summary>
    public void OnFailed(string errorCode)
    {
        failedTextWithError = failedText;
        failedTextWithError += "\n\nERROR: " + errorCode;
        SetState(RewardScreenState.Failed);
    }
    #endregion
}
