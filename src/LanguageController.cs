/*
 * Keeps the language setting and its three selection buttons in step; the setting is stored in
 * PlayerPrefs key Language as 0, 1 or 2. OnEnable marks the button for the saved value by showing
 * that button's first child. Each button event saves its value, then pushes the change to every
 * LanguageTransform and LanguageSpriteTransform registered in the two lists, which read the key
 * themselves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LanguageController : MonoBehaviour
{
    public GameObject EnglishBtn;
    public GameObject SimpleChineseBtn;
    public GameObject DifficultChineseBtn;


    //语言切换必须要含有LanguageTransform 或者 LanguageSpriteTransform脚本
    public List<GameObject> languageTransformList = new List<GameObject>();
    /// <summary>
    /// Every entry must carry a LanguageSpriteTransform, just as languageTransformList entries must
    /// carry LanguageTransform; otherwise GetComponent returns null and the call on it throws,
    /// stopping the loop at that entry.
    /// </summary>
    public List<GameObject> languageTransformSpriteList = new List<GameObject>();

    void OnEnable()
    {
        EnglishBtn.transform.GetChild(0).gameObject.SetActive(false);
        SimpleChineseBtn.transform.GetChild(0).gameObject.SetActive(false);
        DifficultChineseBtn.transform.GetChild(0).gameObject.SetActive(false);
        // All three markers are cleared first, so a saved value other than 0, 1 or 2 leaves no
        // button marked; an unset key reads as 0 and marks English.
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            EnglishBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            SimpleChineseBtn.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if (PlayerPrefs.GetInt("Language") == 2)
        {
            DifficultChineseBtn.transform.GetChild(0).gameObject.SetActive(true);
        }

    }

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void EnglishBtnEvent(GameObject obj)
    {
        EnglishBtn.transform.GetChild(0).gameObject.SetActive(false);
        SimpleChineseBtn.transform.GetChild(0).gameObject.SetActive(false);
        DifficultChineseBtn.transform.GetChild(0).gameObject.SetActive(false);

        // The marker shown is the first child of obj, the button passed in by the UI event, not
        // necessarily EnglishBtn.
        obj.transform.GetChild(0).gameObject.SetActive(true);

        // The key is written before transformLanguageNow because the components read PlayerPrefs
        // rather than receive the value.
        PlayerPrefs.SetInt("Language",0);
        transformLanguageNow();
    }

    public void SimpleChineseBtnEvent(GameObject obj)
    {
        EnglishBtn.transform.GetChild(0).gameObject.SetActive(false);
        SimpleChineseBtn.transform.GetChild(0).gameObject.SetActive(false);
        DifficultChineseBtn.transform.GetChild(0).gameObject.SetActive(false);

        obj.transform.GetChild(0).gameObject.SetActive(true);
        PlayerPrefs.SetInt("Language", 1);
        transformLanguageNow();
    }

    public void DifficultChineseBtnEvent(GameObject obj)
    {
        EnglishBtn.transform.GetChild(0).gameObject.SetActive(false);
        SimpleChineseBtn.transform.GetChild(0).gameObject.SetActive(false);
        DifficultChineseBtn.transform.GetChild(0).gameObject.SetActive(false);

        obj.transform.GetChild(0).gameObject.SetActive(true);
        PlayerPrefs.SetInt("Language", 2);
        transformLanguageNow();
    }

    //调用每一个Text 和sprite的改变方法
    void transformLanguageNow()
    {
        if (languageTransformList.Count > 0)
        {
            for (int i = 0; i < languageTransformList.Count; i++)
            {
                languageTransformList[i].GetComponent<LanguageTransform>().transformLanguage();
            }
        }
        if (languageTransformSpriteList.Count > 0)
        {
            for (int i = 0; i < languageTransformSpriteList.Count; i++)
            {
                languageTransformSpriteList[i].GetComponent<LanguageSpriteTransform>().transfromLanguageSprite();
            }
        }
    }

}
