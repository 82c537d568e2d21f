/*
 * Shows a fail or a success object depending on whether an InputField's text passes validation.
 * Start sets the fail state, and OnRefresh rechecks the text and hands the result to
 * OnChangeStatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInputFieldStatus : MonoBehaviour
{
	[SerializeField]
	private GameObject fail;

	[SerializeField]
	private GameObject success;

	public InputFieldValidationType validationType;

	private InputFieldStatus status;

	[HideInInspector]
	public InputField inputField;

	public InputFieldStatus Status
	{
		get
		{
			return status;
		}

	}

	private void Awake()
	{
		inputField = GetComponent<InputField>();
	}

	private void Start()
	{
		OnChangeStatus(InputFieldStatus.Fail);
	}

	public void OnChangeStatus(InputFieldStatus newStatus)
	{
		// Repeating the current status does nothing, so the objects are toggled only on an actual
		// change.
		if (status == newStatus)
			return;

		status = newStatus;

		switch (status)
		{
			case InputFieldStatus.Fail:
				fail.SetActive(true);
				success.SetActive(false);
				break;
			case InputFieldStatus.Success:
				fail.SetActive(false);
				success.SetActive(true);
				break;
			default:
				break;
		}
	}

	public void OnRefresh()
	{
		if (inputField.text.Length > 0)
		{
			// Empty text always fails. BitcoinAddress accepts any non-empty text, while Email also
			// needs Utils.IsEmail to agree.
			if ((validationType == InputFieldValidationType.Email && Utils.IsEmail(inputField.text)) ||
					validationType == InputFieldValidationType.BitcoinAddress)
			{
				OnChangeStatus(InputFieldStatus.Success);
				return;
			}
		}

		OnChangeStatus(InputFieldStatus.Fail);
	}
}
