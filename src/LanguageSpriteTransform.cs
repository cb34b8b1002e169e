/*
 * Sets this object's Image sprite to the one for the PlayerPrefs Language value, once on enable
 * and again whenever LanguageController calls transfromLanguageSprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSpriteTransform : MonoBehaviour
{
    public Sprite EnglishSprite;
    public Sprite SimpleChineseSprite;
    public Sprite DifficultChineseSprite;
    void OnEnable()
    {
        var sprrentimge = GetComponent<Image>();
        // Requires an Image on this object. SetNativeSize resizes the RectTransform to each
        // sprite's own pixel size, so the three sprites may differ in size. A value other than 0,
        // 1 or 2 keeps the current sprite and size.
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            sprrentimge.sprite = EnglishSprite;
            sprrentimge.SetNativeSize();
        }
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            sprrentimge.sprite = SimpleChineseSprite;
            sprrentimge.SetNativeSize();
        }
        else if (PlayerPrefs.GetInt("Language") == 2)
        {
            sprrentimge.sprite = DifficultChineseSprite;
            sprrentimge.SetNativeSize();
        }
    }
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    //SpriteText切换方法
    public void transfromLanguageSprite()
    {
        var sprrentimge = GetComponent<Image>();
        if (PlayerPrefs.GetInt("Language") == 0)
        {
            sprrentimge.sprite = EnglishSprite;
            sprrentimge.SetNativeSize();
        }
        else if (PlayerPrefs.GetInt("Language") == 1)
        {
            sprrentimge.sprite = SimpleChineseSprite;
            sprrentimge.SetNativeSize();
        }
        else if (PlayerPrefs.GetInt("Language") == 2)
        {
            sprrentimge.sprite = DifficultChineseSprite;
            sprrentimge.SetNativeSize();
        }
    }
}
