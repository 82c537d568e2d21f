/*
 * Writes an amount with a fixed caption chosen by textType, placing the caption on a second line
 * in smaller white rich text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRankingsBottomTexts : MonoBehaviour
{
    #region Public Fields
    public RankingsTextType textType;
    #endregion

    #region SerializedFields
    [SerializeField] private Text myText;
    #endregion

    #region Public Methods
    /// <summary>
    /// For example, "1,234" with EarnedToday shows "1,234" above a small white "EARNED TODAY". A
    /// textType matching no case leaves the text unchanged.
    /// </summary>
    public void UpdateText(string amountStr)
    {
        switch (textType)
        {
            case RankingsTextType.EarnedToday:
                myText.text = amountStr + "\n<size=20><color=white>EARNED TODAY</color></size>";
            break;
            case RankingsTextType.EarnedAllTime:
                myText.text = amountStr + "\n<size=20><color=white>EARNED ALL TIME</color></size>";
            break;
            case RankingsTextType.EarnedByReferralToday:
                myText.text = amountStr + "\n<size=20><color=white>EARNED BY REFERRAL TODAY</color></size>";
            break;
            case RankingsTextType.EarnedByReferralAllTime:
                myText.text = amountStr + "\n<size=20><color=white>EARNED BY REFERRAL ALL TIME</color></size>";
            break;
        }
    }
    #endregion
}
