/*
 * Drives an Animator's "callToAction" bool from the sibling Button every frame, so the
 * call-to-action animation runs only while the button can be pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIButtonCallToAction : MonoBehaviour
{

    private Button button;
    private Animator animator;

    void Awake()
    {
        button = this.GetComponent<Button>();
        animator = this.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Both components must sit on this object, since Awake looks them up with GetComponent.
        animator.SetBool("callToAction", button.IsInteractable());
    }
}
