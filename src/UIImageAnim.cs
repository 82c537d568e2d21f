/*
 * Plays a sprite-sequence animation on an Image at a fixed frame rate, optionally looping with a
 * pause between cycles during which the image can be hidden. With a parent Button, the image shows
 * only while that button is interactable and frames advance only while shown; without one, the
 * pause keeps advancing while hidden so the image can reappear. Enabling restarts the frame timer
 * in Playing state without resetting the current frame or the wait time.
 */
using UnityEngine;
using UnityEngine.UI;

public enum AnimState
{
    Looping,
    Playing
};

public class UIImageAnim : MonoBehaviour
{
    [SerializeField]
    private int fps = 30;
    [SerializeField]
    private bool loop = true;
    [SerializeField]
    private Sprite[] frames;

    [SerializeField]
    private float waitTimeBetweenLoops;
    [SerializeField]
    private bool hideWhileWaiting;

    private Button button;
    private float timer = 0.0f;
    private float waitTimer = 0.0f;
    private int currentFrame = 0;
    private Image image;
    private AnimState state;

    void Awake()
    {
        // GetComponentInParent also checks this object; a null result turns off the
        // interactable-based hiding in Update.
        button = GetComponentInParent<Button>();
        image = GetComponent<Image>();

        waitTimer = 0;
    }
    void OnEnable()
    {
        image.enabled = true;
        // One full frame duration, e.g. 1/30 of a second at the default 30 fps; with fps 0 the
        // division gives infinity and the frame never advances.
        timer = 1.0f / fps;
        state = AnimState.Playing;
    }

    void OnDisable()
    {
        image.enabled = false;
    }

    void Update()
    {
        //hide/show based on interactable
        if (button)
        {
            if (button.IsInteractable())
            {
                image.enabled = true;
            }
            else
            {
                image.enabled = false;
            }
        }

        // Without a button only the wait hides the image, and the wait must run to show it again.
        if (image.enabled || (!button && state == AnimState.Looping))
        {
            UpdateAnimation();
        }
    }

    void UpdateAnimation()
    {
        switch (state)
        {
            case AnimState.Playing:
                // At most one frame advances per Update even when deltaTime spans several frame
                // durations, because the timer is reset rather than reduced.
                timer -= Time.deltaTime;

                if (timer <= 0.0f)
                {
                    //reset
                    timer = 1.0f / fps;
                    ++currentFrame;

                    // With 4 frames, after showing index 3 the index reaches 4: looping resets it
                    // to 0 and starts the pause, non-looping holds index 3.
                    if (currentFrame >= frames.Length)
                    {
                        if (loop)
                        {
                            //freeze for a bit
                            state = AnimState.Looping;
                            currentFrame = 0;
                            if (hideWhileWaiting)
                                image.enabled = false;
                        }
                        else
                        {
                            //clamp
                            currentFrame = frames.Length - 1;
                        }
                    }
                }
                break;
            case AnimState.Looping:
                if (hideWhileWaiting)
                    image.enabled = false;
                // The check comes before deltaTime is added, so a waitTimeBetweenLoops of 0
                // resumes playing on the first Looping frame.
                if (waitTimer >= waitTimeBetweenLoops)
                {
                    state = AnimState.Playing;
                    waitTimer = 0;
                    if (hideWhileWaiting)
                        image.enabled = true;
                }
                waitTimer += Time.deltaTime;
                break;
            default:
                break;
        }

        // frames needs at least one sprite, since it is indexed on every call, pause included.
        image.sprite = frames[currentFrame];
    }
}
