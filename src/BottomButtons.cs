/*
 * Refreshes three bottom-bar buttons every frame from shared singletons: more-apps is always
 * enabled, offerwall follows SupersonicMgr initialization and the profile's permission, and social
 * follows whether the profile has a referral code.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class BottomButtons : MonoBehaviour
{
    public static BottomButtons Instance = null;

    [SerializeField]
    private Button moreAppsBtn;
    [SerializeField]
    private Button offerWallBtn;
    [SerializeField]
    private Button socialBtn;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        moreAppsBtn.interactable = true;
        // Without a SupersonicMgr instance the offerwall button stays disabled instead of reading
        // flags from null.
        offerWallBtn.interactable = SupersonicMgr.Instance ? SupersonicMgr.Instance.isOfferwallInitialized && MyProfile.Instance.CanShowOfferwall() : false;
        socialBtn.interactable = MyProfile.Instance.HasReferralCode();
    }

    public bool IsOfferwallButtonActive()
    {
        return offerWallBtn.interactable;
    }
}
