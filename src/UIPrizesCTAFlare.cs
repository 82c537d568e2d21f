/*
 * Shows a call-to-action flare on the prizes panel, then hides it and brings it back after a
 * random wait. The glitter effect is turned on glitterFxOffset seconds before the flare reappears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIPrizesCTAFlare : MonoBehaviour
{

    #region SerializedFields
    [SerializeField] private Vector2 waitRange = new Vector2(6,6);
    [SerializeField] private float animSpeed = 2f;
    [SerializeField] private UIImageAnim glitterFx;
    [SerializeField] private float glitterFxOffset = 0.3f;
    #endregion
    #region PrivateFields
    private UIPrizes uiPrizeScreen;
    private UnityEngine.UI.Image image;
    private Animator animator;
    #endregion

    #region MonoBehaviour
    void Awake ()
    {
        // Requires a UIPrizes component on this object or one of its parents; the panel's open
        // state suppresses the flare.
        uiPrizeScreen = GetComponentInParent<UIPrizes>();
        image = GetComponent<UnityEngine.UI.Image>();
        animator = GetComponent<Animator>();
        animator.speed = animSpeed;
        glitterFx.enabled = false;
    }
    #endregion

    #region Public Methods
    public void OnStartCTA()
    {
    }

    /// <summary>
    /// Hides the image and glitter, then starts the wait that brings them back.
    /// </summary>
    public void OnEndCTA()
    {
        image.enabled = false;
        glitterFx.enabled = false;
        StartCoroutine(RandomWait());
    }

    /// <summary>
    /// With waitRange (6,6) and an offset of 0.3, glitter appears at 5.7 s and the flare at 6.0 s.
    /// Each is skipped if the prizes panel is open at that moment.
    /// </summary>
    private IEnumerator RandomWait()
    {
        animator.enabled = false;
        float waitTime = Random.Range(waitRange.x, waitRange.y);
        yield return new WaitForSeconds(waitTime - glitterFxOffset);
        if(!uiPrizeScreen.IsShowing())
            glitterFx.enabled = true;
        yield return new WaitForSeconds(glitterFxOffset);
        // The animator is re-enabled even when the image stays hidden because the panel is open.
        animator.enabled = true;
        if(!uiPrizeScreen.IsShowing())
            image.enabled = true;
    }
    #endregion
}
