/*
 * Shows the one of three objects that matches the PlayerPrefs Language value, both on enable and
 * when LanguageController calls transformLanguage.
 */
using UnityEngine;
using UnityEngine.UI;


public class LanguageTransform : MonoBehaviour
{
    public GameObject English;
    public GameObject SimpleChinese;
    public GameObject DifficultChinese;

    void OnEnable () {
        // All three are hidden first so a switch never leaves two visible; a saved value outside 0
        // to 2 leaves all of them hidden, and an unset key reads as 0.
        English.SetActive(false);
        SimpleChinese.SetActive(false);
        DifficultChinese.SetActive(false);
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            English.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            SimpleChinese.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 2)
        {
            DifficultChinese.SetActive(true);
        }
    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //Text 文本切换
    public void transformLanguage()
    {
        English.SetActive(false);
        SimpleChinese.SetActive(false);
        DifficultChinese.SetActive(false);
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            English.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            SimpleChinese.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 2)
        {
            DifficultChinese.SetActive(true);
        }
    }
}
