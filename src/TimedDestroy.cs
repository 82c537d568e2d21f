/*
 * Destroys its own game object duration seconds after it wakes, one second by default.
 */
using UnityEngine;

// destroy object after some time
public class TimedDestroy : MonoBehaviour
{
    #region SerializedFields
    [SerializeField] private float duration = 1.0f;
    #endregion

    #region MonoBehaviour
    private void Awake()
    {
        Destroy(gameObject, duration);
    }
    #endregion
}
