/*
 * Spins its object each frame by rotVector times speed degrees per second around local axes. When
 * endless is true it spins forever. Otherwise it stops spinning after duration seconds and eases
 * back to the rotation it had on wake. Enabling the object again restarts the cycle.
 */
using UnityEngine;

// rotate object
public class Rotator : MonoBehaviour
{
    #region MonoBehaviour
    private float timer = 0;

	public Vector3 rotVector = Vector3.forward;

	public float speed = 10f;

	public bool endless = true;

	public float duration = 2f;

    // for passing given duration, then interpolate to this quaternion
    private Quaternion targetRot;

    // rough duration passed? start interpolating to target
    private bool interpolateToTarget = false;

    private float interpolateTimer = 0;

    /// <summary>
    /// Awake runs before the first OnEnable, so the target is the pose the object had when it was
    /// created.
    /// </summary>
    private void Awake()
    {
        targetRot = transform.rotation;
    }

    private void OnEnable()
    {
		timer = 0;

        interpolateToTarget = false;
        interpolateTimer = 0;
	}

	private void Update()
	{
        // Once interpolation starts on a non-endless rotator, spinning stops so it does not fight
        // the easing.
        if(endless || !interpolateToTarget)
        {
		    transform.Rotate( rotVector * speed * Time.deltaTime );
        }

		timer += Time.deltaTime;

		if( !endless && timer >= duration )
		{
            interpolateToTarget = true;
		}

        if(interpolateToTarget)
        {
            interpolateTimer += Time.deltaTime;
            // The growing interpolateTimer is the Lerp fraction, and Lerp clamps it at 1. After
            // one second of easing, for example, the object sits exactly on targetRot.
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRot, interpolateTimer);
        }
	}
    #endregion
}
