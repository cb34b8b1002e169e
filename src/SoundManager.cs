/*
 * Plays sound effects while the "Sound" pref is not 1. PlaySound uses an AudioSource that Awake
 * adds itself. PlayOtherSound takes any source, such as the three child sources Host wires in.
 */
using UnityEngine;

/// <summary>
/// Plays the sound effects, kept across scenes; silent while "Sound" is 1.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource otherAudio;
    public AudioSource propAudio;
    public AudioSource boxAudio;

    public AudioClip UI_Btn;
    public AudioClip UI_BuyBtn;
    public AudioClip GetItem;
    public AudioClip Enemy_BeAttacked;
    public AudioClip Prop_BigStar;
    public AudioClip BoxFracture;

    AudioSource audioSource;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // The first instance is kept across scene loads; the source is added on every copy.
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlaySound(AudioClip clip)
    {
        PlayOtherSound(audioSource, clip);
    }

    public void PlayOtherSound(AudioSource source, AudioClip clip)
    {
        // A missing key reads as 0, so sound is on by default. Returning here leaves the source's
        // current clip unchanged.
        if (PlayerPrefs.GetInt("Sound") == 1)
        {
            return;
        }
        source.clip = clip;
        source.Play();
    }
}
