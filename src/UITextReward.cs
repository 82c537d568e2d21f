/*
 * Each frame shows the profile's currency, formatted as a generic number, in whichever text
 * component the object carries.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

// displaying total earned SAT on main game screen
public class UITextReward : MonoBehaviour
{
    #region Private Fields
    private Text text;
    private TextMeshProUGUI tmproText;
    #endregion
    
    #region MonoBehaviour
    void Awake()
    {
        // Either lookup can find nothing; UpdateText tests both results.
        text = GetComponent<Text>();
        tmproText = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        UpdateText();
    }
    #endregion

    #region Private Methods
    void UpdateText()
    {
        // Legacy Text wins when both components exist. With neither, nothing is written, but the
        // profile must still exist every frame.
        if (text)
        {
            text.text = Utils.GetFormattedNumber(MyProfile.Instance.GetCurrency(), NumberType.Generic);
        }
        else if (tmproText)
        {
            tmproText.text = Utils.GetFormattedNumber(MyProfile.Instance.GetCurrency(), NumberType.Generic);
        }
    }    
    #endregion
}
