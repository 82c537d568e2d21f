/*
 * Shows one FAQ answer from a serialized text array when a question button passes its index, and
 * hides the answer panel whenever the FAQ screen is enabled again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CodeStage.AntiCheat.ObscuredTypes;

public class FAQMgr : MonoBehaviour {

    public static FAQMgr Instance = null;

    [SerializeField]
    private GameObject descriptionGO;
    [SerializeField]
    private string[] texts;

    private Text descriptionText;
    public int currentDescriptionId = -1;

    void Awake()
    {
        descriptionText = descriptionGO.GetComponentInChildren<Text>();

        Instance = this;
    }

    void OnEnable()
    {
        descriptionGO.SetActive(false);
    }

    public void OnShowDescription(int id)
    {
        // Valid ids run from 0 to texts.Length - 1; anything else only logs and leaves the current
        // description unchanged.
        if (id < 0 || id >= texts.Length)
        {
            Debug.LogError("btn[" + id + "] is out of range.. Please add more texts to the array!");
        }
        else
        {
            currentDescriptionId = id;

            descriptionText.text = texts[id];
            
            // Turning the panel off and back on makes its components run OnDisable and OnEnable
            // again, even when it was already showing another answer.
            descriptionGO.SetActive(false);
            descriptionGO.SetActive(true);
        }        
    }
}
