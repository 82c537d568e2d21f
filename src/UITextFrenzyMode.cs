/*
 * Writes the frenzy caption once, on wake, showing Const.FrenzyMultiplier in red rich text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITextFrenzyMode : MonoBehaviour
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
        text.text = "DISCO MODE: <color=red>x" + Const.FrenzyMultiplier + " bonus</color>";
    }
}
