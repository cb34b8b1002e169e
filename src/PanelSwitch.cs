/*
 * Runs the map screen's panel buttons. On start it reloads the level data through XmlManager, and
 * if GameManager's reminder flag is set it hides every panel in allPanels and opens the shop. Each
 * button handler plays the UI click sound first. Setting and Shop hide every panel in allPanels
 * and then show one, while Close hides only the panel it is given. CostStar spends stored stars on
 * the level picked on the map, and lifeTipsEvent hands the extra-life request to the Android side.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PanelSwitch : MonoBehaviour {

    // 创建面板切换控制系统
    // 创建所有面板数组
    public GameObject[] allPanels;
    // 创建设置面板
    public GameObject settingPanel;
    // 创建商店面板
    public GameObject shopPanel;
    // 创建钱币不足加钱面板
    public GameObject NotEnoughStarPanel;
    // 解锁关卡钱币购买面板
    public GameObject CostStarUnlockLevelPanel;
    // 解锁关卡所需钱币
    public Text CostStarText;

    // Use this for initialization
    void Start () {


        // LoadXml refreshes XmlManager.Instance.levelInfoDict from the level file, so it must run
        // before the dictionary is read below.
        XmlManager.Instance.LoadXml();
        
        List<LevelInfo> levelInfos = new List<LevelInfo>();
        foreach(string key in XmlManager.Instance.levelInfoDict.Keys)
        {
            levelInfos.Add(XmlManager.Instance.levelInfoDict[key]);
        }
        foreach (LevelInfo mapImage in levelInfos)
        {
        }

        // When the flag is set, the scene opens straight on the shop; ShopManager.CloseThisPanel
        // clears the flag again.
        if(GameManager.Instance.isRemindCostMoneyBuyCoins)
        {
            foreach (GameObject panel in allPanels)
            {
                panel.SetActive(false);
            }
            shopPanel.SetActive(true);
        }


    }

    // Update is called once per frame
    void Update () {

    }


    /// <summary>
    /// 设置面板按钮事件
    /// </summary>
    public void Setting()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        foreach (GameObject obj in allPanels)
        {
            obj.SetActive(false);
        }
        settingPanel.SetActive(true);
    }

    /// <summary>
    /// 商店面板按钮事件
    /// </summary>
    public void Shop()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        foreach (GameObject obj in allPanels)
        {
            obj.SetActive(false);
        }
        shopPanel.SetActive(true);
    }

    /// <summary>
    /// 关闭面板按钮事件
    /// </summary>
    /// <param name="obj">关闭的面板对象</param>
    public void Close(GameObject obj)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        obj.SetActive(false);
    }

    /// <summary>
    /// 花钱币解锁游戏按钮事件
    /// </summary>
    public void CostStar()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // The price comes from the displayed text, so CostStarText must hold a plain integer or
        // int.Parse throws; with 5 stars stored and text "3", the check passes and 2 stars are
        // written back.
        if (PlayerPrefs.GetInt("Star", 0) >= (int.Parse(CostStarText.text)))
        {
            int num = PlayerPrefs.GetInt("Star", 0);
            PlayerPrefs.SetInt("Star", (num - int.Parse(CostStarText.text)));
            CostStarUnlockLevelPanel.SetActive(false);
            // The chosen level becomes the scene to load, and its State node in the level file is
            // set to 2 before TransitionScene is loaded.
            GameManager.Instance.loadSceneName = GameManager.Instance.levelChooseBtnName;
            XmlManager.Instance.UpdateXml(GameManager.Instance.levelChooseBtnName, "State", 2);
            SceneManager.LoadScene("TransitionScene");
        }
        else
        {
            // When there are too few stars, the stored count is left unchanged and the unlock
            // dialog is swapped for the top-up panel.
            NotEnoughStarPanel.SetActive(true);
            CostStarUnlockLevelPanel.SetActive(false);
        }
    }

    /// <summary>
    /// 需要观看广告视频是否加命的button事件
    /// </summary>
    public void lifeTipsEvent()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // The Java-side call is made only on Android; on other platforms the button just plays the
        // click sound.
        if (Application.platform == RuntimePlatform.Android)
        {
            GameManager.Instance.JO.Call("WatchADGetOneLife");
        }
    }
}
