/*
 * Runs a lucky-draw panel that keeps the game paused while it is open. Each time it is enabled, it
 * sets the tip text from GameManager.isGetOrinNumGG, fills every card slot with a face-up reward
 * preview, disables the cards and shows the watch-ad button. WatchAds prepares an interstitial ad,
 * sets isWatchAdsLuckDraw and calls BuyLuckDraw on the Android activity. WatchADSuccess then turns
 * the cards face down and makes them clickable. Picking a card rolls one of five rewards, applies
 * it, and disables every card, and Close resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class WatchAdsLuckDraw : MonoBehaviour {

    
    // 创建幸运卡片对象数组
    public GameObject[] rewardCards;
    /// <summary>
    /// Rewards[i] is the preview prefab for rewardCards[i], so this array must be at least as long
    /// as rewardCards or OnEnable throws IndexOutOfRangeException.
    /// </summary>
    public GameObject[] Rewards;

    public GameObject cardBack;
    public GameObject coins_Double;
    public GameObject coins_Mutiple50;
    public GameObject oneLife;
    public GameObject bullet;
    public GameObject egg;

    public GameObject WatchAdsBtn;
    // 抽奖提示
    public Text Tips;

    // 宣传图片
    public GameObject ImageAdc;

    // 游戏角色
    GameObject player;

    /// <summary>
    /// This flag lets WatchAds through only while it is true. WatchAds clears it, and OnEnable,
    /// WatchADSuccess and Close set it back.
    /// </summary>
    bool isAds = true;

    private void OnEnable()
    {
        // Pauses on every opening; Start runs only on the first.
        Time.timeScale = 0;
        isAds = true;
        // "GG1" selects the free-draw text and hides ImageAdc, while any other value shows the ad
        // text and the image; isGetOrinNumGG must not be null, or Equals throws.
        if(GameManager.Instance.isGetOrinNumGG.Equals("GG1"))
        {
            Tips.text = "战前小福利，来试试手气吧！";
            ImageAdc.SetActive(false);
        }
        else
        {
            Tips.text = "观看广告后将可抽取随机奖励！";
            ImageAdc.SetActive(true);
        }

        for (int i = 0; i < rewardCards.Length; i++)
        {
            // Only the first child is destroyed, and Destroy takes effect at the end of the frame,
            // so the old preview still exists while the new one is added.
            if(rewardCards[i].transform.childCount > 0)
            {
            
                Destroy(rewardCards[i].transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(Rewards[i], rewardCards[i].transform.position, Quaternion.identity);
            // After parenting, scale and local position are reset so the prefab sits centred in
            // the card at its own scale, whatever the card's transform is.
            createObj.transform.parent = rewardCards[i].transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;

            // The cards stay unclickable until an ad reports success.
            rewardCards[i].GetComponent<Button>().enabled = false;
        }
        WatchAdsBtn.SetActive(true);
    }


    private void Awake()
    {
        // The player is found by tag once, when the panel first wakes; rewards 0 and 4 use it, so
        // an object tagged "Player" must exist by then.
        player = GameObject.FindGameObjectWithTag("Player");
    }

    
    // Use this for initialization
    void Start () {
        Time.timeScale = 0;
    }
	
	// Update is called once per frame
	void Update () {
	}
        

    /// <summary>
    /// 观看广告按钮事件
    /// </summary>
    public void WatchAds()
    {
        if (isAds)
        {
            isAds = false;
            SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
            // 为了允许在此界面赠送鸡蛋，特将flag赋为true
            GoogleAdmob.Instance.InitAdmobInterstitialAd();
            // The flag ties the ad to this panel. WatchADSuccess flips the cards only while it is
            // true and then clears it, so a success without a matching request only resets isAds.
            GameManager.Instance.isWatchAdsLuckDraw = true;
            // call the buying luck draw interface
            AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // get the java layer activity
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("BuyLuckDraw");
            Debug.Log("WatchAds");
        }
    }

    /// <summary>
    /// 观看广告成功术后调用方法
    /// </summary>
    public void WatchADSuccess()
    {
        isAds = true;
        if (GameManager.Instance.isWatchAdsLuckDraw)
        {
            for (int i = 0; i < rewardCards.Length; i++)
            {
                rewardCards[i].GetComponent<Button>().enabled = true;
                if (rewardCards[i].transform.childCount > 0)
                {
                    Destroy(rewardCards[i].transform.GetChild(0).gameObject);
                }
                // The card back hides the preview; the reward is not fixed here but rolled when
                // the card is clicked.
                GameObject createObj = Instantiate(cardBack, rewardCards[i].transform.position, Quaternion.identity);
                createObj.transform.parent = rewardCards[i].transform;
                createObj.transform.localScale = Vector3.one;
                createObj.transform.localPosition = Vector3.zero;
            }
            WatchAdsBtn.SetActive(false);
            Debug.Log(">>>>>>>>>>>>>>>>>WatchADSuccess!!!");
            GameManager.Instance.isWatchAdsLuckDraw = false;
        }
        
    }

    /// <summary>
    /// 卡片按钮事件
    /// </summary>
    /// <param name="obj">卡片对象</param>
    public void CardBtnEvent(GameObject obj)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.GetItem);
        // With int bounds the upper limit is excluded, so result is 0–4, each with a 1 in 5
        // chance, whatever card was clicked or preview was shown.
        int result = Random.Range(0, 5);
        if (result == 0)
        {
            if (obj.transform.childCount > 0)
            {

                Destroy(obj.transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(bullet, obj.transform.position, Quaternion.identity);
            createObj.transform.parent = obj.transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;

            // Reward 0 turns on children tagged "Player_Big", turns off those tagged
            // "Player_Small", enables shooting and grants a bullet; other children are left alone.
            foreach (Transform child in player.transform)
            {
                if (child.gameObject.tag == "Player_Big")
                {
                    child.gameObject.SetActive(true);
                }
                else if (child.gameObject.tag == "Player_Small")
                {
                    child.gameObject.SetActive(false);
                }
            }
            player.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isShoot = true;
            BulletManager.instance.GetBullet();
        }
        else if (result == 1)
        {
            if (obj.transform.childCount > 0)
            {

                Destroy(obj.transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(coins_Double, obj.transform.position, Quaternion.identity);
            createObj.transform.parent = obj.transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;
            // Reward 1 adds no coins now; it only sets CoinsManager's multiplier to 2.
            CoinsManager.instance.coins_Multiple = 2;
        }
        else if (result == 2)
        {
            if (obj.transform.childCount > 0)
            {

                Destroy(obj.transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(coins_Mutiple50, obj.transform.position, Quaternion.identity);
            createObj.transform.parent = obj.transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;
            // Reward 2 adds 50 straight to the stored coins (120 becomes 170) and then refreshes
            // the coin text.
            int num = PlayerPrefs.GetInt("Coins", 0);
            PlayerPrefs.SetInt("Coins", (num + 50));
            CoinsManager.instance.showCoinsText();
        }
        else if (result == 3)
        {
            if (obj.transform.childCount > 0)
            {

                Destroy(obj.transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(oneLife, obj.transform.position, Quaternion.identity);
            createObj.transform.parent = obj.transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;
            // Reward 3 grants one revive through ReviveMushroomManager.
            ReviveMushroomManager.instance.AddReviveMushroom();
        }
        else if(result == 4)
        {
            if (obj.transform.childCount > 0)
            {

                Destroy(obj.transform.GetChild(0).gameObject);
            }

            GameObject createObj = Instantiate(egg, obj.transform.position, Quaternion.identity);
            createObj.transform.parent = obj.transform;
            createObj.transform.localScale = Vector3.one;
            createObj.transform.localPosition = Vector3.zero;

            // Reward 4 makes the same big-form switch as reward 0, but without shooting or a
            // bullet.
            foreach (Transform child in player.transform)
            {
                if (child.gameObject.tag == "Player_Big")
                {
                    child.gameObject.SetActive(true);
                }
                else if (child.gameObject.tag == "Player_Small")
                {
                    child.gameObject.SetActive(false);
                }
            }

        }
        // After any pick every card is disabled, so each ad gives one reward; WatchADSuccess hid
        // the watch button, and only OnEnable shows it again.
        for (int i = 0; i < rewardCards.Length; i++)
        {
            rewardCards[i].GetComponent<Button>().enabled = false;
        }
    }

    /// <summary>
    /// 关闭界面方法
    /// </summary>
    public void Close()
    {
        // Within this class only Close restores timeScale, so the game stays paused until it is
        // called.
        isAds = true;
        // Unpauses the game that was paused when the panel opened.
        Time.timeScale = 1;
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
        this.gameObject.SetActive(false); 
    }

}
