/*
 * Shows and toggles the on/off button pairs for music and sound, backed by the PlayerPrefs keys
 * "Music" and "Sound", where 0 means on and 1 means off. OnEnable matches the visible pair to the
 * stored values each time the panel opens. The button events flip the pair, store the new value,
 * and for music also stop or start MusicManager. BackToMap hands off to GameUImanager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Settings : MonoBehaviour {

    public GameObject musicON;
    public GameObject musicOFF;
    public GameObject soundON;
    public GameObject soundOFF;

    private void OnEnable()
    {
        // A missing key reads as 0, so on a fresh install music and sound both show as on.
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            musicON.SetActive(true);
            musicOFF.SetActive(false);
        }
        else
        {
            musicON.SetActive(false);
            musicOFF.SetActive(true);
        }

        if (PlayerPrefs.GetInt("Sound") == 0)
        {
            soundON.SetActive(true);
            soundOFF.SetActive(false);
        }
        else
        {
            soundON.SetActive(false);
            soundOFF.SetActive(true);
        }
    }

    // Use this for initialization
    void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// 音乐按钮事件
    /// </summary>
    public void musicBtnEvent()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // The toggle decides by which button is active, not by PlayerPrefs, so each pair must stay
        // mutually exclusive; if neither is active, nothing changes.
        if (musicON.activeInHierarchy)
        {
            musicON.SetActive(false);
            musicOFF.SetActive(true);
            PlayerPrefs.SetInt("Music", 1);
            MusicManager.instance.musicStop();
        }
        else if(musicOFF.activeInHierarchy)
        {
            musicON.SetActive(true);
            musicOFF.SetActive(false);
            PlayerPrefs.SetInt("Music", 0);
            MusicManager.instance.musicPlay();
        }
    }

    /// <summary>
    /// 音效按钮事件
    /// </summary>
    public void soundBtnEvent()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // Unlike the music toggle, nothing is started or stopped here; only the stored value and
        // the buttons change.
        if (soundON.activeInHierarchy)
        {
            soundON.SetActive(false);
            soundOFF.SetActive(true);
            PlayerPrefs.SetInt("Sound", 1);
        }
        else if (soundOFF.activeInHierarchy)
        {
            soundON.SetActive(true);
            soundOFF.SetActive(false);
            PlayerPrefs.SetInt("Sound", 0);
        }
    }


    public void BackToMap()
    {
        GameUImanager.instance.BackToMap();
    }
}
