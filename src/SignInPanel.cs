/*
 * Enables the sign-in submit button only while the input field reports a successful validation,
 * and hands out the entered text as an email address when it is one.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SignInPanel : MonoBehaviour {

    public static SignInPanel Instance = null;

    [SerializeField]
    private UIInputFieldStatus inputField;
    [SerializeField]
    private Button submitBtn;

    void Awake()
    {
        Instance = this;
    }

    void Start ()
    {
        submitBtn.interactable = false;
    }
	
	void Update ()
    {
        bool bWantInteract = false;
        // Checked every frame, so the button turns off again as soon as the field's status leaves
        // Success.
        if ((inputField.Status == InputFieldStatus.Success))
        {
            bWantInteract = true;
        }
        submitBtn.interactable = bWantInteract;        
    }

    public ObscuredString GetTargetEmail()
    {
        // Text comes back only when the field validates emails and Utils.IsEmail accepts it;
        // otherwise the caller gets an empty string.
        if (inputField.validationType == InputFieldValidationType.Email && Utils.IsEmail(inputField.inputField.text))
        {
            //return email
            return inputField.inputField.text;
        }
        else
            return string.Empty;
    }
}
