using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game state kept across scenes: the level being loaded, the run's stars, ad flags and the ad
/// strategy.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public bool isEnemyControlHide = false;//胜利面板打开时隐藏敌人
    public List<string> unlockLevelStarList = new List<string>();//本次闯关已获得的星星
    public bool isRemindCostMoneyBuyCoins = false;//钱币不足，回到菜单时打开商店
    public string loadSceneName = string.Empty;//要加载的关卡
    public string levelChooseBtnName = string.Empty;//选中的关卡按钮
    public bool isGoCheckPoint = false;
    public bool isWatchAdsLuckDraw = false;
    public bool isWatchAdsResurrection = false;
    public bool isOutCameraDie = false;
    public AndroidJavaObject JO;//Android 当前的 Activity

    /// <summary>
    /// The ad strategy that the Java side hands to PolicyValue.Dereference, such as "GG1" or "GG3".
    /// </summary>
    public string isGetOrinNumGG
    {
        get { return "GG" + AllManage.CLID; }
    }

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            JO = jc.GetStatic<AndroidJavaObject>("currentActivity");
        }
    }
}
