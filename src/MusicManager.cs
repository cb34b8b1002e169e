/*
 * Plays background music on an AudioSource that Awake adds itself. PlayMusic always stores the
 * clip but plays it only while the "Music" pref is not 1. musicStop and musicPlay act on that same
 * source without checking the pref.
 */
using UnityEngine;

/// <summary>
/// Plays the background music, kept across scenes; silent while "Music" is 1.
/// </summary>
public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;

    public AudioClip BGM_Title;
    public AudioClip BGM_Land;
    public AudioClip BGM_Snow;
    public AudioClip BGM_Sky;
    public AudioClip BGM_Sea;
    public AudioClip BGM_Sand;
    public AudioClip BGM_Desert;
    public AudioClip BGM_Cave;
    public AudioClip BGM_World5_1_3;
    public AudioClip BGM_World5_4;
    public AudioClip BGM_Boss;

    AudioSource audioSource;

    void Awake()
    {
        // The first instance is kept across scene loads and any later copy is destroyed.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
        // This runs even on a copy that is about to be destroyed. Host adds no other AudioSource
        // to this object, so Program's GetComponent<AudioSource>() gets this one.
        audioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayMusic(AudioClip clip)
    {
        audioSource.clip = clip;
        // GetInt defaults to 0 when the key is missing, so music plays unless "Music" is exactly
        // 1. The clip is set either way, so a later musicPlay starts it.
        if (PlayerPrefs.GetInt("Music") != 1)
        {
            audioSource.Play();
        }
    }

    public void musicStop()
    {
        audioSource.Stop();
    }

    public void musicPlay()
    {
        audioSource.Play();
    }
}
