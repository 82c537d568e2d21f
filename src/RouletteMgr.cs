/*
 * Runs the roulette screen's state and its double-or-nothing gamble. Each frame UpdateButtons
 * reads MyProfile (currency, lucky meter, ad-spin eligibility) and the current RouletteState to
 * enable, disable, show or hide the claim, double-or-nothing and ad buttons and the frenzy
 * decorations. State changes should go through SetState, which runs entry actions once per change:
 * starting a roulette spin resets the gamble counter, a double-or-nothing spin flips a coin and
 * doubles or zeroes the profile's currency, and entering Reward plays a result sound.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using TMPro;

public class RouletteMgr : MonoBehaviour
{ 
    public static RouletteMgr Instance = null;

    //current state
    private RouletteState state;

    [SerializeField][Header("Buttons")]
    private Button claimButton;
    [SerializeField]
    private Button doubleOrNothingButton;
    [SerializeField]
    private Button doubleOrNothingVideoButton;

    [SerializeField][Header("Spins")]
    private GameObject adFreeSpinGO;
    [SerializeField]
    private GameObject adSpinGO;

    [SerializeField][Header("Double or Nothing")]
    private TextMeshPro DONResultText;
    [SerializeField]
    private Text CTAText;
    [SerializeField]
    private GameObject CTAArrowGO;
    /// <summary>
    /// Static, so the count of gambles since the last roulette spin is shared by every instance;
    /// SetState sets it to 0 on SpinningRoulette and adds 1 on each double-or-nothing spin.
    /// </summary>
    public static ObscuredInt doubleOrNothingCount = 0;

    [SerializeField][Header("Frenzy Mode")]
    private GameObject[] frenzyModeGO;
    [SerializeField]
    private GameObject[] normalModeGO;

    /// <summary>
    /// The setter writes the field directly, so unlike SetState it runs no entry actions.
    /// </summary>
    public RouletteState State
    {
        get { return state; }
        set { state = value; }
    }

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start ()
    {
        // Set directly rather than through SetState, so the starting state plays no sound and
        // leaves the counter and result text untouched.
        state = RouletteState.Idle;

        //set ad button to inactive..set to active when ready
        doubleOrNothingVideoButton.gameObject.SetActive(false);
    }
	
	// Update is called once per frame
	void Update ()
    {
        UpdateButtons();

        UpdateState();
    }

    void UpdateButtons()
    {
        //ad free spins
        adFreeSpinGO.SetActive(MyProfile.Instance.CanTriggerAdFreeSpin());

        //ad spins
        adSpinGO.SetActive(MyProfile.Instance.CanTriggerAdSpin() && ((State == RouletteState.Idle) || (State == RouletteState.Reward)));

        //claim button
        claimButton.interactable = MyProfile.Instance.GetCurrency() > 0 && State != RouletteState.SpinningDoubleOrNothing;

        //Double Or Nothing (regular button) active if we didn't use up our free tries..inactive if we've inited a watch video to play flow 
        doubleOrNothingButton.interactable = (MyProfile.Instance.GetCurrency() > 0 && 
                                              State != RouletteState.SpinningDoubleOrNothing &&
                                              doubleOrNothingCount < (Const.DoubleOrNothing_FreeTries + Const.DoubleOrNothing_VideoAdTries));

        //Double Or Nothing (yt button) active if regular button is inactive and we're in spin+video sequence
        bool bInitializedVideoDON = (doubleOrNothingCount > Const.DoubleOrNothing_FreeTries) ? true : false;
        // Taking FreeTries 1 and VideoAdTries 1 as an example: at count 0 the regular button
        // shows; after one gamble (count 1) the regular button is hidden and this video button
        // shows, pressable if a rewarded ad unit exists; at count 2 the regular button returns but
        // stays disabled because 2 is not below 1 + 1.
        doubleOrNothingVideoButton.interactable = !bInitializedVideoDON && 
                                              AdMgr.HasRewardedAdUnit() &&
                                              (MyProfile.Instance.GetCurrency() > 0 && 
                                              State != RouletteState.SpinningDoubleOrNothing &&
                                              doubleOrNothingCount < (Const.DoubleOrNothing_FreeTries + Const.DoubleOrNothing_VideoAdTries));

        //Button change between DON and Don w/video depending if we're on yt ad sequence
        bool bInvokedDonDuringVideoState = (doubleOrNothingCount > 0 && doubleOrNothingCount <=  Const.DoubleOrNothing_FreeTries) &&
                                            (MyProfile.Instance.GetCurrency() > 0 && State != RouletteState.SpinningDoubleOrNothing);
        // Exactly one of the two double-or-nothing buttons is active at any time.
        doubleOrNothingButton.gameObject.SetActive(!bInvokedDonDuringVideoState);
        doubleOrNothingVideoButton.gameObject.SetActive(bInvokedDonDuringVideoState);


        //frenzy mode decors
        bool bInFrenzyMode = MyProfile.Instance.GetLuckyMeter() == 1;
        // Frenzy mode means the lucky meter is exactly 1; any other value shows the normal
        // decorations instead.
        ShowFrenzyModeDecorators(bInFrenzyMode);
    }

    void ShowFrenzyModeDecorators(bool bInFrenzyMode)
    {
        for (int i = 0; i < frenzyModeGO.Length; ++i)
        {
            frenzyModeGO[i].SetActive(bInFrenzyMode);
        }
        for (int i = 0; i < normalModeGO.Length; ++i)
        {
            normalModeGO[i].SetActive(!bInFrenzyMode);
        }
    }

    void UpdateState()
    {
        switch (state)
        {
            case RouletteState.Idle:
                break;
            case RouletteState.SpinningRoulette:
                break;
            case RouletteState.SpinningDoubleOrNothing:
                break;
            case RouletteState.Reward:
                break;
            default:
                break;
        }
    }

    public void SetState(RouletteState newState)
    {
        // A call with the current state returns here, so a second double-or-nothing spin only
        // triggers after the state has moved elsewhere, such as Reward, in between.
        if (newState == state)
        {
            return;
        }

        //change state
        state = newState;

        switch (state)
        {
            case RouletteState.Idle:
                break;
            case RouletteState.Reward:
                // The sound depends on gambles since the last spin and the resulting currency: no
                // gamble plays nothing, a zero balance plays x0, one gamble plays x2, and two or
                // more play x4.
                if (doubleOrNothingCount >= 1)
                {
                    if (doubleOrNothingCount >= 2)
                    {
                        if (MyProfile.Instance.GetCurrency() == 0)
                        {
                            SfxMgr.Instance.OnPlaySfx(SfxType.DoN_x0);
                        }
                        else
                        {
                            SfxMgr.Instance.OnPlaySfx(SfxType.DoN_x4);
                        }                        
                    }
                    else
                    {
                        if (MyProfile.Instance.GetCurrency() == 0)
                        {
                            SfxMgr.Instance.OnPlaySfx(SfxType.DoN_x0);
                        }
                        else
                        {
                            SfxMgr.Instance.OnPlaySfx(SfxType.DoN_x2);
                        }                        
                    }
                }
                break;
            case RouletteState.SpinningRoulette:
                //set double or nothing text to pending
                DONResultText.text = "?";
                ShowDONCTA(true);
                
                //reset DON counter
                doubleOrNothingCount = 0;
                break;
            case RouletteState.SpinningDoubleOrNothing:
                {
                    Gatcha.Instance.ShowDONAnimation();

                    // Counted before the coin flip, so the first gamble is shown and judged with
                    // count 1.
                    doubleOrNothingCount += 1;

                    //50:50 chance
                    float randomNum = Random.Range(0f, 1f);
                    // Unity's float Random.Range includes both ends, so values of 0.5 or more win,
                    // roughly an even chance.
                    if (randomNum >= 0.5f)
                    {
                        //won
                        DONResultText.text = "x" + (2*doubleOrNothingCount);
                        // On a win the first gamble shows "x2" and the second "x4", and the
                        // profile's currency is doubled each time.
                        MyProfile.Instance.SetCurrency((MyProfile.Instance.GetCurrency() * 2));

                        //hide CTA, otherwise keep it till dude fails the dn
                        if (doubleOrNothingCount >= Const.DoubleOrNothing_FreeTries + Const.DoubleOrNothing_VideoAdTries)
                        {
                            // After a win the call-to-action stays up until the last allowed
                            // gamble is used.
                            ShowDONCTA(false);
                        }
                    }
                    else
                    {
                        //lost
                        DONResultText.text = "x0";
                        ShowDONCTA(false);
                        // A loss wipes the whole currency, so next frame the claim and gamble
                        // buttons disable because they need currency above 0.
                        MyProfile.Instance.SetCurrency(0);
                    }
                }
                break;
            default:
                Debug.LogError("missing state " + newState);
                break;
        }
    }

    void ShowDONCTA(bool bShow)
    {
        CTAText.gameObject.SetActive(bShow);
        CTAArrowGO.SetActive(bShow);
    }

    public ObscuredDouble GetFrenzyMultiplier()
    {
        // Returns Const.FrenzyMultiplier only while the lucky meter is exactly 1, matching the
        // frenzy decorations; otherwise 1 leaves amounts unchanged.
        if (MyProfile.Instance.GetLuckyMeter() == 1)
        {
            return Const.FrenzyMultiplier;
        }
        else
        {
            return 1;
        }
    }
}
