/*
 * Scrolls a RawImage's texture by moving its uvRect along one axis every frame. The offset wraps
 * back to zero once it leaves the -1..1 range, and the uvRect width can be set to suit the
 * screen's aspect ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageOffset : MonoBehaviour
{
    public AnimAxis animAxis;
    RawImage rawImage;
    public bool correctAspectRatioDistortion = true;
    private float correctionX = 1f;

public float speed = 1f;

// Use this for initialization
private void Awake()
{
    rawImage = GetComponent<RawImage>();

        if (correctAspectRatioDistortion)
        {
            float ratioOriginal = 640f / 1024f;
            float ratioNew = (float)Screen.width / (float)Screen.height;
            // Worked case: a 1080x1920 screen gives 0.5625 / 0.625 = 0.9, so LateUpdate sets the
            // uvRect width to 0.9. This runs only once, so later screen size changes are not
            // picked up.
            correctionX = ratioNew / ratioOriginal;
        }
}

private void LateUpdate()
{
    Rect rect = rawImage.uvRect;

        switch (animAxis)
        {
            case AnimAxis.X:
                rect.x += speed * Time.deltaTime;
                if (rect.x < -1f || rect.x > 1f)
                    rect.x = 0f;
                break;
            case AnimAxis.Y:
                rect.y += speed * Time.deltaTime;
                if (rect.y < -1f || rect.y > 1f)
                    rect.y = 0f;
                break;
            default:
                Debug.LogError("undefined Axis " + animAxis.ToString());
                break;
        }

        if (correctAspectRatioDistortion)
            rect.width = correctionX;
    rawImage.uvRect = rect;
}
}
