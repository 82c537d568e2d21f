/*
 * Sets the attached particle system's playback speed once, on wake, from a serialized value that
 * defaults to 2.5 times normal.
 */
using UnityEngine;

// adjust speed of particle
public class ParticleSystemSpeed : MonoBehaviour
{
    #region SerializedFields
    [SerializeField] private float playbackSpeed = 2.5f;
    #endregion
    #region PrivateFields
    private ParticleSystem particle;
    #endregion

    #region MonoBehaviour
    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
        particle.playbackSpeed = playbackSpeed;
    }
    #endregion
}
