/*
 * Mirrors a Button's interactable state onto its direct children every frame, either by activating
 * and deactivating them or by fading the alpha of each child's Text to the button's disabled
 * alpha.
 */
using UnityEngine;
using UnityEngine.UI;

public enum ShowHideChildrenType
{
    Activation,
    Alpha,
    Max
};

public class UIButtonShowHideChildren : MonoBehaviour {

    private Button button;
    private GameObject[] child;
    [SerializeField]
    private ShowHideChildrenType showHideChildrenType;
    /// <summary>
    /// Read once in Awake from the button's disabled color, so later changes to that color are not
    /// picked up.
    /// </summary>
    private float disabledAlpha;

    void Awake()
    {
        button = this.GetComponent<Button>();
        disabledAlpha = button.colors.disabledColor.a;
    }
	
	// Update is called once per frame
	void Update ()
    {
        bool bInteractable = button.IsInteractable();
        ShowChildren(bInteractable);
    }

    void ShowChildren(bool bShow)
    {
        // Only direct children are visited, and the loop repeats every frame, so children added
        // later are handled too.
        for (int i = 0 ; i < button.transform.childCount; ++i)
        {
            switch (showHideChildrenType)
            {
                case ShowHideChildrenType.Activation:
                    button.transform.GetChild(i).gameObject.SetActive(bShow);
                    break;
                case ShowHideChildrenType.Alpha:
                    Text text = (button.transform.GetChild(i).GetComponent<Text>());
                    
                    // Children without a Text component are skipped in Alpha mode.
                    if (text)
                    {
                        Color col = text.color;
                        col.a = bShow ? 1 : disabledAlpha;
                        text.color = col;
                    }
                    break;
                // Max, like any other value, leaves the children as they are.
                default:
                    break;
            }
        }
    }
}
