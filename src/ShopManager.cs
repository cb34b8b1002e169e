/*
 * Runs the shop panel, which spends "Coins" from PlayerPrefs on three items: raising
 * "MaxBulletNum" toward a cap of 10, adding one "ReviveMushroom", or adding one "Star". Prices are
 * parsed from Text fields, and every purchase ends with DataShow.instance.showData to refresh the
 * displays. OnEnable rebuilds the upgrade description and picks which all-levels-key button to
 * show from "AllLevelKey". Real-money buys and the all-levels key are handed to methods on the
 * Android activity. When the panel was opened as a reminder, CloseThisPanel resets level progress
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopManager : MonoBehaviour {

    // 斧头数量详情栏
    public Text maxBulletNumText_English;
    public Text maxBulletNumText_ChineseSimplified;
    public Text maxBulletNumText_ChineseTraditional;
    public GameObject costPriceBullet;
    // 加强斧头所消耗的钱币数
    public Text bulletPriceText;
    // 增加生命所消耗的钱币数
    public Text lifePriceText;
    // 解锁关卡所需钱币
    public Text unlockLevelStarPriceText;
    // 菜单面板
    public GameObject menu;
    public GameObject mapCanvas;

    public GameObject BuyOpenAllLevelKeyBtn;
    public GameObject NoBuyOpenAllLevelKeyBtn;


    private void Awake()
    {
        
    }


    private void OnEnable()
    {
        // At 9 or below, the text previews the value after one more upgrade (a stored 4 shows 5);
        // above 9 it shows the cap of 10 and hides costPriceBullet so no price is offered.
        if(PlayerPrefs.GetInt("MaxBulletNum", 0) <= 9)
        {
            maxBulletNumText_ChineseSimplified.text = "升级后，可以扔出最多 " + "<color=#FFE25CFF><size=40>" + (PlayerPrefs.GetInt("MaxBulletNum", 0) + 1).ToString() + "</size></color>" + " 个斧头!";
        }
        else
        {
            maxBulletNumText_ChineseSimplified.text = "升级后，可以扔出最多 <color=#FFE25CFF><size=40>10</size></color> 个斧头!";
            costPriceBullet.SetActive(false);
        }

        // A value of 0 or an unset key shows the buy button; any other value shows the alternative
        // button.
        if(PlayerPrefs.GetInt("AllLevelKey", 0) == 0)
        {
            BuyOpenAllLevelKeyBtn.SetActive(true);
            NoBuyOpenAllLevelKeyBtn.SetActive(false);
        }
        else
        {
            BuyOpenAllLevelKeyBtn.SetActive(false);
            NoBuyOpenAllLevelKeyBtn.SetActive(true);
        }
    }


    // Use this for initialization
    void Start () {
		
    }
	
	// Update is called once per frame
	void Update () {
		
    }



    /// <summary>
    /// 购买增加子弹数量事件
    /// </summary>
    public void BuyBullet()
    {
        int num = PlayerPrefs.GetInt("Coins", 0);
        // The price text must parse as an integer or int.Parse throws before anything changes;
        // with 100 coins and a price of "30", the upgrade goes through and 70 coins remain.
        if (num >= int.Parse(bulletPriceText.text))
        {
            SoundManager.instance.PlaySound(SoundManager.instance.UI_BuyBtn);
            int newBulletNum = PlayerPrefs.GetInt("MaxBulletNum", 0);
            // At the cap the stored value stays at 10 and no coins are deducted.
            if (newBulletNum <= 9)
            {
                PlayerPrefs.SetInt("MaxBulletNum", (newBulletNum + 1));
                PlayerPrefs.SetInt("Coins", (num - int.Parse(bulletPriceText.text)));
            }
        }

        // The same refresh as in OnEnable runs again, so the preview and the price visibility
        // follow the new value without reopening the panel.
        if (PlayerPrefs.GetInt("MaxBulletNum", 0) <= 9)
        {
            maxBulletNumText_ChineseSimplified.text = "升级后，可以扔出最多 " + "<color=#FFE25CFF><size=40>" + (PlayerPrefs.GetInt("MaxBulletNum", 0) + 1).ToString() + "</size></color>" + " 个斧头!";
        }
        else
        {
            maxBulletNumText_ChineseSimplified.text = "升级后，可以扔出最多 <color=#FFE25CFF><size=40>10</size></color> 个斧头!";
            costPriceBullet.SetActive(false);
        }
        DataShow.instance.showData();
    }
        
    /// <summary>
    /// 购买生命事件
    /// </summary>
    public void BuyLife()
    {
        int num = PlayerPrefs.GetInt("Coins", 0);
        // There is no cap on lives; each affordable purchase adds one. When the player can't
        // afford it, nothing is stored, but the displays are still refreshed.
        if (num >= int.Parse(lifePriceText.text))
        {
            SoundManager.instance.PlaySound(SoundManager.instance.UI_BuyBtn);
            int newLive = PlayerPrefs.GetInt("ReviveMushroom", 0);
            PlayerPrefs.SetInt("ReviveMushroom", (newLive + 1));
            PlayerPrefs.SetInt("Coins", (num - int.Parse(lifePriceText.text)));
        }
        DataShow.instance.showData();
    }

    /// <summary>
    /// 购买解锁关卡事件
    /// </summary>
    public void BuyUnolockLevelStar()
    {
        int num = PlayerPrefs.GetInt("Coins", 0);
        if (num >= int.Parse(unlockLevelStarPriceText.text))
        {
            SoundManager.instance.PlaySound(SoundManager.instance.UI_BuyBtn);
            // Stars bought here are the currency that PanelSwitch.CostStar spends to unlock
            // levels.
            int newStar = PlayerPrefs.GetInt("Star", 0);
            PlayerPrefs.SetInt("Star", (newStar + 1));
            PlayerPrefs.SetInt("Coins", (num - int.Parse(unlockLevelStarPriceText.text)));
            
        }
        DataShow.instance.showData();
    }

    /// <summary>
    /// 花钱事件，
    /// Call Android VM, let it purchase a coins pack.
    /// </summary>
    public void CostMoneyBuyCoinsPack()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // PurchaseItem runs first, then BuyCoinsPack is called on the Java activity through
        // UnityPlayer.currentActivity; this method adds no coins itself.
        GoogleAdmob.Instance.PurchaseItem();
        // call the buying coins pack interface
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // get the java layer activity
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BuyCoinsPack");
        Debug.Log("CostMoneyBuyCoinsPack");
    }
  


    /// <summary>
    /// 花钱是，Call Android VM, let it purchase one box of coins.
    /// </summary>
    public void CostMoneyBuyOneBoxOfCoins()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // Follows the same path as CostMoneyBuyCoinsPack but calls BuyOneBoxOfCoins.
        GoogleAdmob.Instance.PurchaseItem();
        // call the buying one box of coins interface
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // get the java layer activity
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        jo.Call("BuyOneBoxOfCoins");
        Debug.Log("CostMoneyBuyOneBoxOfCoins");
    }

    /// <summary>
    /// 关闭当前面板事件
    /// </summary>
    public void CloseThisPanel()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // KeysManager is null-checked here, but UnlockLevelStarManager.Instance and
        // BulletManager.instance are used directly, so both must exist whenever the reminder flag
        // is set.
        if(GameManager.Instance.isRemindCostMoneyBuyCoins)
        {
            if (KeysManager.instance != null)
            {
                KeysManager.instance.RemoveKeyData();
            }
            // 现在玩家的生命是满的，为了让玩家解锁了新的游戏关卡去继续体验游戏，而为了解除一些因游戏角色死亡带来的游戏卡顿问题，特将玩家的生命数量在重新开始游戏的时候置于满的状态
            PlayerPrefs.SetInt("ReviveMushroom", 3);
            UnlockLevelStarManager.Instance.RemoveStarData();
            // 玩家打开新的关卡跳过了本应在关卡中的检查点处完成的事件，为了让跳过的这些事件在直接体验更新的关卡的时候，不会影响到玩家的存档点没有及时生成的问题，特将isGoCheckPoint赋为false
            GameManager.Instance.isGoCheckPoint = false;
            BulletManager.instance.SetBulletZero();
            // 在游戏过程中，玩家的动作分解的帧画面还未播放完毕，玩家便买完钱币了，这个问题造成的结果是粒子消失，但是游戏角色没有跟着一块消失，本来角色的动作要播放完毕后，游戏角色自身会消失，现在是玩家在面板弹出来之前不知道，等到购买钱币后发现动作真麻烦，为了解决这个问题，特增加了玩家触发该操作的时候timeScale设置为1，来继续播放之前的玩家没有播放完的动画
            Time.timeScale = 1;
        }
        // The flag is cleared on every close, so the reset above runs once for each reminder.
        GameManager.Instance.isRemindCostMoneyBuyCoins = false;
        this.gameObject.SetActive(false);
    }
    /// <summary>
    /// Generic handler that closes whichever panel the button passes in.
    /// </summary>
    public void ClosePanel(GameObject panel)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        panel.SetActive(false);
    }

    /// <summary>
    /// Generic handler that opens whichever panel the button passes in.
    /// </summary>
    public void OpenPanel(GameObject panel)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        panel.SetActive(true);
    }

    public void OpenAllLevels()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        // call the buying open all levels key interface
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        // get the java layer activity
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        // No PlayerPrefs are written here, and the button pair chosen in OnEnable is refreshed
        // only when the panel is enabled again.
        jo.Call("BuyOpenAllLevelsKey");
        Debug.Log("UnityToJavaMethod");
        
    }
}
