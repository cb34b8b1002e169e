/*
 * Runs the in-level UI: the pause, game-over and victory panels, the key icons, and reviving the
 * player with coins or an Android ad. Awake stores the singleton and finds the Player, which both
 * revive paths need to start the controller's RestartGame coroutine. isAds lets
 * CostCoinsResurrection act once until a revive or fallback re-arms it.
 * GameManager.isWatchAdsResurrection lets the ad callback revive only after WatchAdsResurrection
 * sets it. Leaving for the Level scene clears star, key, checkpoint and bullet state and sets
 * timeScale back to 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CreativeSpore.SmartColliders;

public class GameUImanager : MonoBehaviour {
    public static GameUImanager instance = null;
    public GameObject pausePanel;
    public GameObject GameOverPanel;
    public GameObject VectoryPanel;
    public GameObject BossLevelVectoryPanel;
    public GameObject keys;

    public GameObject ResurrectionLanguage;
    public GameObject ResurrectionText;
    private GameObject player;

    /// <summary>
    /// One-shot guard for CostCoinsResurrection. It is cleared on entry and set again by OnEnable,
    /// IntializeGameData, setFreeResurrection and the not-enough-coins branch; the ad branch leaves
    /// it false.
    /// </summary>
    bool isAds = true;
	// Use this for initialization
    void OnEnable()
    {
        isAds = true;

        // Shows one of two revive labels: ResurrectionLanguage when isGetOrinNumGG is "GG1", the
        // same value that makes CostCoinsResurrection charge coins.
        if (GameManager.Instance.isGetOrinNumGG.Equals("GG1"))
        {
            ResurrectionLanguage.SetActive(true);
            ResurrectionText.SetActive(false);
        }
        else
        {
            ResurrectionLanguage.SetActive(false);
            ResurrectionText.SetActive(true);
        }
          
        if (GameManager.Instance.isGetOrinNumGG.Equals("GG3"))
        {

            // Random.Range with ints excludes the upper bound, so ran runs from 0 to 99 and ran <
            // 40 requests an interstitial on 40 of 100 values.
            int ran = Random.Range(0, 100);
            if (ran < 40)
            {
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

                currentActivity.Call("showInterstitialAd");
                Debug.Log("GameUImanager  OnEnable");
            }
        }

    }
    void Awake()
    {
        instance = this;
        player = GameObject.FindGameObjectWithTag("Player");
       
    }
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
      
	}
    /// <summary>
    /// Requests an interstitial from the Android activity and clears both watch-ad flags, so a late
    /// ad callback cannot revive or draw. It then shows the pause panel and freezes scaled time
    /// until Close or a scene exit sets it back to 1.
    /// </summary>
    public void pauseBtnEvent()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("showInterstitialAd");
        Debug.Log("pauseBtnEvent");
        GameManager.Instance.isWatchAdsResurrection = false;
        GameManager.Instance.isWatchAdsLuckDraw = false;
       
        GoogleAdmob.Instance.InitAdmobInterstitialAd();
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
	     pausePanel.SetActive(true);
	     Time.timeScale = 0f;
    }

    public void Close(GameObject obj)
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
	     obj.SetActive(false);
	     Time.timeScale = 1;
    }
    /// <summary>
    /// Star and key data are cleared before the load so the next level does not inherit this run's
    /// pickups. A non-additive load completes on a later frame, so setting timeScale after the call
    /// still applies.
    /// </summary>
    public void BackToMap()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);
	    UnlockLevelStarManager.Instance.RemoveStarData();
        if (KeysManager.instance != null)
        {
            KeysManager.instance.RemoveKeyData();
        }
        GameManager.Instance.isGoCheckPoint = false;
        BulletManager.instance.SetBulletZero();
	    SceneManager.LoadScene("Level");
	    Time.timeScale = 1;
        
    }
    /// <summary>
    /// Each of the three panel openers clears the watch-ad flags and re-inits the AdMob
    /// interstitial before showing its panel; none of them changes timeScale.
    /// </summary>
    public void setGameOverPanelActiveTrue() {

        GameManager.Instance.isWatchAdsResurrection = false;
        GameManager.Instance.isWatchAdsLuckDraw = false;
        GoogleAdmob.Instance.InitAdmobInterstitialAd();
        GameOverPanel.SetActive(true);
	
    }
    public void setVectoryPanelActiveTrue() {

        GameManager.Instance.isWatchAdsResurrection = false;
        GameManager.Instance.isWatchAdsLuckDraw = false;
        GoogleAdmob.Instance.InitAdmobInterstitialAd();
        VectoryPanel.SetActive(true);
	
    }
    public void setBossLevelVectoryPanelActiveTrue()
    {

        GameManager.Instance.isWatchAdsResurrection = false;
        GameManager.Instance.isWatchAdsLuckDraw = false;
        GoogleAdmob.Instance.InitAdmobInterstitialAd();
        BossLevelVectoryPanel.SetActive(true);

    }

    /// <summary>
    /// Does what BackToMap does, and also re-arms isAds, clears the watch-ad flags and stores
    /// ReviveMushroom as 3 before loading Level.
    /// </summary>
    public void IntializeGameData()
    {
        isAds = true;
        GameManager.Instance.isWatchAdsResurrection = false;
        GameManager.Instance.isWatchAdsLuckDraw = false;
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);

        if (KeysManager.instance != null)
        {
            KeysManager.instance.RemoveKeyData();
        }
        PlayerPrefs.SetInt("ReviveMushroom", 3);
        UnlockLevelStarManager.Instance.RemoveStarData();
        GameManager.Instance.isGoCheckPoint = false;
        BulletManager.instance.SetBulletZero();
        SceneManager.LoadScene("Level");
        Time.timeScale = 1;
       
       
    }
    /// <summary>
    /// Hides every key icon, then shows the first keyNum children: with 3 children and keyNum 2,
    /// children 0 and 1 show. If keyNum exceeds the child count, all icons stay hidden.
    /// </summary>
    public void KeysShowManager(int keyNum)
    {

        if (keyNum <= 0)
        {
            foreach (Transform child in keys.transform)
            {
                child.gameObject.SetActive(false);
            }
        }
        else
        {

            foreach (Transform child in keys.transform)
            {
                child.gameObject.SetActive(false);
            }

            if (keys.transform.childCount >= keyNum)
            {
                for (int i = 0; i < keyNum; i++)
                {

                    keys.transform.GetChild(i).gameObject.SetActive(true);
                }
            }

        }
    }
    /// <summary>
    /// With "GG1" a revive costs 1000 coins: 1500 coins revives and saves 500. With 900 coins it
    /// instead unfreezes time, re-arms isAds, sets the buy-coins reminder and returns to Level. Any
    /// other value starts the free revive ad.
    /// </summary>
    public void CostCoinsResurrection()
    {
        if (isAds)
        {
            isAds = false;

            if (GameManager.Instance.isGetOrinNumGG.Equals("GG1"))
            {
                int coins = PlayerPrefs.GetInt("Coins", 0);
                if (coins >= 1000)
                {


                    setFreeResurrection();
                    PlayerPrefs.SetInt("Coins", coins - 1000);

                }
                else
                {

                    Time.timeScale = 1f;
                    isAds = true;
                    GameManager.Instance.isRemindCostMoneyBuyCoins = true;
                    SceneManager.LoadScene("Level");

                }


            }
            else
            {
                setFreeResurrectionAds();

            }

           
        }
    }
    /// <summary>
    /// Only asks the Android activity to run FreeResurrectionAd; nothing here waits for the result.
    /// </summary>
    public void setFreeResurrectionAds()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("FreeResurrectionAd");
        Debug.Log("setFreeResurrectionAds");

    }
    /// <summary>
    /// Unfreezes time, re-arms isAds and stores ReviveMushroom as 1. It then starts the
    /// controller's RestartGame(0) on this component, using the player found in Awake.
    /// </summary>
    public void setFreeResurrection()
    {
        Time.timeScale = 1f;
        isAds = true;
        PlayerPrefs.SetInt("ReviveMushroom", 1);
        StartCoroutine(player.GetComponent<SmartPlatformController>().RestartGame(0));

    }
    /// <summary>
    /// Sets isWatchAdsResurrection so WatchADResurrectionSuccess will act. Off Android, only the
    /// unfreeze, ad init and flag happen.
    /// </summary>
    public void WatchAdsResurrection()
    {
        Time.timeScale = 1f;
        if (Application.platform == RuntimePlatform.Android)
        {
            GameManager.Instance.JO.Call("WatchADGetOneLife");
            Debug.Log(">>>>>>>>>>>>>>>>>WatchAdsResurrection!!!");
        }
        GoogleAdmob.Instance.InitAdmobInterstitialAd();
        GameManager.Instance.isWatchAdsResurrection = true;
    }
    /// <summary>
    /// Revives once per request: WatchAdsResurrection must have set the flag, and it is cleared
    /// here, so a repeated success call does nothing.
    /// </summary>
    public void WatchADResurrectionSuccess()
    {
        if (GameManager.Instance.isWatchAdsResurrection)
        {
            PlayerPrefs.SetInt("ReviveMushroom", 1);
            StartCoroutine(player.GetComponent<SmartPlatformController>().RestartGame(0));
            Debug.Log(">>>>>>>>>>>>>>>>>WatchADResurrectionSuccess!!!");
            GameManager.Instance.isWatchAdsResurrection = false;
        }
      
    }

}
