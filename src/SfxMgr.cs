/*
 * Plays the game's sound effects by mapping each SfxType value to a clip assigned in the inspector
 * and playing it on the object's AudioSource. Other scripts reach it through the static Instance,
 * which Awake sets, so calls must come after this object has awoken. Types with no matching case
 * are only logged.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// RequireComponent makes Unity add an AudioSource, so the GetComponent call in Awake finds one.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SfxMgr : MonoBehaviour
{
    public static SfxMgr Instance = null;

    [SerializeField][Header("Sfx")]
    private AudioClip GenericTap;
    [SerializeField]
    private AudioClip WindowOpen;
    [SerializeField]
    private AudioClip WindowClose;
    [SerializeField]
    private AudioClip GatchaPress;
    [SerializeField]
    private AudioClip GatchaActivate;
    [SerializeField]
    private AudioClip CapsuleOpen;
    [SerializeField]
    private AudioClip PrizeWaitForIt;
    [SerializeField]
    private AudioClip PrizeYey;
    [SerializeField]
    private AudioClip PrizeFail;
    [SerializeField]
    private AudioClip DoN_x0;
    [SerializeField]
    private AudioClip DoN_x2;
    [SerializeField]
    private AudioClip DoN_x4;

    /// <summary>
    /// Cached in Awake so each play avoids a component lookup.
    /// </summary>
    AudioSource audioSrc;

    private void Awake()
    {
        audioSrc = GetComponent<AudioSource>();
        Instance = this;
    }
    
    /// <summary>
    /// PlayOneShot lets several effects overlap on the one source instead of cutting off the clip
    /// already playing.
    /// </summary>
    public void OnPlaySfx(SfxType sfxType)
    {
        switch (sfxType)
        {
            case SfxType.GenericTap:
                audioSrc.PlayOneShot(GenericTap);
                break;

            case SfxType.WindowOpen:
                audioSrc.PlayOneShot(WindowOpen);
                break;

            case SfxType.WindowClose:
                audioSrc.PlayOneShot(WindowClose);
                break;

            case SfxType.GatchaPress:
                audioSrc.PlayOneShot(GatchaPress);
                break;

            case SfxType.GatchaActivate:
                audioSrc.PlayOneShot(GatchaActivate);
                break;

            case SfxType.CapsuleOpen:
                audioSrc.PlayOneShot(CapsuleOpen);
                break;

            case SfxType.PrizeWaitForIt:
                audioSrc.PlayOneShot(PrizeWaitForIt);
                break;

            case SfxType.PrizeYey:
                audioSrc.PlayOneShot(PrizeYey);
                break;

            case SfxType.PrizeFail:
                audioSrc.PlayOneShot(PrizeFail);
                break;

            case SfxType.DoN_x0:
                audioSrc.PlayOneShot(DoN_x0);
                break;

            case SfxType.DoN_x2:
                audioSrc.PlayOneShot(DoN_x2);
                break;

            case SfxType.DoN_x4:
                audioSrc.PlayOneShot(DoN_x4);
                break;

            default:
                // An unhandled SfxType plays nothing and writes a plain log line rather than an
                // error.
                Debug.Log("missing " + sfxType.ToString());
                break;
        }
    }
}
