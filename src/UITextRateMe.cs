/*
 * Writes the rating prompt once, on wake, showing Const.AppName larger and in yellow using
 * rich-text tags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextRateMe : MonoBehaviour
{
    #region Private Fields
    private Text text;
    #endregion
    
    #region MonoBehaviour
    void Awake ()
    {
        text = GetComponent<Text>();
        UpdateText();
    }
    #endregion

    private void UpdateText()
    {
        text.text = "Would you like to <color=orange>rate</color> <size=50><color=yellow> " + Const.AppName + "</color></size>?";
    }
}
