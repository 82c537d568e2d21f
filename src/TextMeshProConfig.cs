/*
 * Copies the serialized overlay flag onto the TextMeshPro component every frame, so Inspector
 * changes take effect while running.
 */
using UnityEngine;
using TMPro;

// config TMPro text
public class TextMeshProConfig : MonoBehaviour
{
    #region SerializedFields
    [Header("TMPro Properties")]
    [SerializeField] private bool isOverlay = false;
    #endregion
    #region PrivateFields
    private TextMeshPro tmp;
    #endregion
    
    #region MonoBehaviour
    /// <summary>
    /// Unity calls Start before the first Update, so tmp is set before it is used.
    /// </summary>
    void Start ()
    {
        tmp = GetComponent<TextMeshPro>();
    }
    
    void Update ()
    {
        tmp.isOverlay = isOverlay;
    }
    #endregion
}
