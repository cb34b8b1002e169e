/*
 * Fills the victory panel. On enable it raises GameManager.isEnemyControlHide, which OnDisable
 * lowers, and stops the game timer. It shows the remaining time, the coins, and one star child per
 * star the scene's saved level info marks. On normal levels, one second later, CountDown turns the
 * remaining time into coins.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VectoryManager : MonoBehaviour {
    public GameObject vectoryStars;

    public Text surplusTimeText, vectoryCoinsText;
    public LevelType m_LevelType;
    public enum LevelType
    {
        normalLevel, bossLevel
    }
    float timer;


    void OnEnable()
    {
        GameManager.Instance.isEnemyControlHide = true;
        foreach (Transform child in vectoryStars.transform)
        {
            child.gameObject.SetActive(false);

        }
        GameTimer.instance.StopCountDown();
        timer = GameTimer.instance.Timer;
        surplusTimeText.text = GameTimer.instance.Timer.ToString();
        vectoryCoinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();


        XmlManager.Instance.LoadXml();
        if (XmlManager.Instance.levelInfoDict.ContainsKey(SceneManager.GetActiveScene().name))
        {

            LevelInfo levelInfo = XmlManager.Instance.levelInfoDict[SceneManager.GetActiveScene().name];
            // Children are shown from index 0 up to the saved star count: star1 1, star2 1 and
            // star3 0 show children 0 and 1.
            for (int i = 0; i < (levelInfo.star1 + levelInfo.star2 + levelInfo.star3); i++)
            {
                vectoryStars.transform.GetChild(i).gameObject.SetActive(true);


            }

        }
        if (m_LevelType == LevelType.normalLevel)
        {
            Invoke("onEnableEvent", 1f);
        }



    }
    void OnDisable()
    {
        GameManager.Instance.isEnemyControlHide = false;
    }

    void onEnableEvent()
    {
        StartCoroutine(CountDown());
    }
    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
   IEnumerator CountDown()
    {
        while (GameTimer.instance.Timer > 0)
        {
            // Each step waits half the last frame's deltaTime, which is at least one frame, then
            // moves one unit of time into one coin. A timer of 30 ends at 0 with 30 more coins
            // saved.
            yield return new WaitForSeconds(Time.deltaTime / 2);

            GameTimer.instance.Timer--;
            surplusTimeText.text = GameTimer.instance.Timer.ToString();
            int coin = PlayerPrefs.GetInt("Coins", 0);
            coin++;
            PlayerPrefs.SetInt("Coins", coin);
            vectoryCoinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();

        }

    }
   /// <summary>
   /// Clears star, key and checkpoint state before loading Level, then sets timeScale back to 1.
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
       SceneManager.LoadScene("Level");
       Time.timeScale = 1;

   }
}
