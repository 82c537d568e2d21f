/*
 * Fills the input field with the logged-in email once per activation, as soon as the profile
 * exists. Later edits are then left alone until the object is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;

// display user email
public class UITextEmail : MonoBehaviour
{
    #region Private Fields
    private InputField inputField;
    private bool bNeedsRefresh;
    #endregion
    
    void Awake()
    {
        inputField = GetComponent<InputField>();
    }

    void OnEnable()
    {
        bNeedsRefresh = true;
    }

    void Update()
    {
        // Waiting for MyProfile.Instance covers a profile created after this object. The flag is
        // cleared before updating, so this runs once.
        if(bNeedsRefresh && MyProfile.Instance)
        {
            bNeedsRefresh = false;
            UpdateText();
        }
    }

    void UpdateText()
    {
        // When no one is logged in, the field keeps whatever text it already had.
        if(MyProfile.Instance.IsLoggedIn())
        {
            inputField.text = MyProfile.Instance.GetLoggedInEmail();
        }
    }
}
