using UnityEngine;
using UnityEngine.UI;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

using AdsUOS.AdsManager;
using GoogleMobileAds.Api;


// prize slots UI
public class UIPrizes : MonoBehaviour
{

    public static UIPrizes Instance = null;

    #region SerializedFields
    [SerializeField] private Image arrowImage;
    [SerializeField] private TMPro.TextMeshProUGUI[] prizes;
    #endregion
    #region PrivateFields
    private Animator animator;
    private bool isShowing;
    private bool autoShowPrizes = true;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        Instance = this;

        animator = GetComponent<Animator>();
    }

	private void Update()
	{
        // The arrow is mirrored on x while the panel is open, so it points the other way for
        // closing.
        if(isShowing)
        {
            arrowImage.transform.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            arrowImage.transform.localScale = new Vector3(1, 1, 1);
        }
    }
	#endregion

	#region Public
	public bool IsShowing()
    {
        return isShowing;
    }

    public void OnShowPrizes(bool bShow)
    {
        Vector3 vPos = transform.localPosition;
        // Pushing the panel to z -500 while shown lifts it in front of sibling UI; 0 restores the
        // resting depth.
        vPos.z = bShow ? -500 : 0;
        transform.localPosition = vPos;

        isShowing = bShow;

        animator.SetBool("ShowPrizes", bShow);
    }

    public void OnTogglePrizes()
    {
        SfxMgr.Instance.OnPlaySfx(SfxType.GenericTap);
        // Sound is chosen from the state before the toggle, so an open panel plays WindowClose.
        SfxMgr.Instance.OnPlaySfx(IsShowing() ? SfxType.WindowClose : SfxType.WindowOpen);

        OnShowPrizes(!IsShowing());
    }

    /// <summary>
    /// Update prize total values
    /// </summary>
    /// <param name="randomValues"></param>
    public void UpdatePrizes(RandomValuesSpec randomValues)
    {
        for (int i = 0; i < prizes.Length; i++)
        {
            // Slots are filled from the end of values backward: with 5 values and 3 slots, slot 0
            // shows values[4], slot 1 values[3], slot 2 values[2]. values must hold at least
            // prizes.Length entries.
            prizes[i].text = Utils.GetFormattedNumber(randomValues.values[(randomValues.values.Count - 1) - i].r, NumberType.Generic);
        }

        if (autoShowPrizes)
        {
            // Prizes auto-open only once the profile's lock time has run out; while time remains
            // the panel keeps its current state.
            if (MyProfile.Instance.GetRemainingTimeLocked().TotalSeconds <= 0.0f)
            {
                OnShowPrizes(true);
            }
        }
    }
    #endregion
}
