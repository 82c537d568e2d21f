/*
 * Scrolls the main texture horizontally at scrollSpeed UV units per second. At 0.03 a full cycle
 * takes about 33 seconds.
 */
using UnityEngine;

// moves texture on a object
public class TextureOffset : MonoBehaviour
{

    #region PrivateFields
    private Vector2 offset;
    private Renderer rend;
    public float scrollSpeed = 0.03f;
    #endregion

    #region MonoBehaviour
    void Start ()
    {
        rend = GetComponent<Renderer>();
    }
    void Update()
    {
        offset.x += scrollSpeed * Time.deltaTime;
        // Subtracting 1 keeps offset.x within 0 to 1 so it never grows without bound.
        if (offset.x > 1)
            offset.x--;

        rend.material.SetTextureOffset("_MainTex", offset);
    }
    #endregion
}
