/*
 * Holds the game's lasting state in one object kept across scene loads: level unlocks in a JSON
 * file under the persistent data path, and gems, unlocked characters and the chosen character in
 * PlayerPrefs. Awake seeds the PlayerPrefs keys and sets the file path, which Start needs to
 * create or read the level dictionary and to mark locked level buttons on UIcontrol.instance.
 * LoadScenes opens a scene only when the previous level's key is true, then spawns the chosen
 * character through OnPlayerClick; SaveData rewrites the file. Shop buttons call playerSelect and
 * playerPay, and short messages go through the Hint coroutine.
 */
using LitJson;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Entry i belongs to players[i]; Start and playerPay switch its locked and unlocked objects
    /// once that character is unlocked.
    /// </summary>
    public Player[] Players;
    /// <summary>
    /// The character now spawned, kept across scenes and replaced by OnPlayerClick when the chosen
    /// name changes.
    /// </summary>
    private GameObject player;
    public GameObject victoryObj;
    public Button nextButton;
    public GameObject overObj;
    public GameObject tipsObj;
    public Button homeBtn;
    public Button againBtn;
    public Button unlockPlayer;
    public Button tipsClose;
    public Button advertisementBtn;

    /// <summary>
    /// Written by LoadScenes from the level dictionary; true when the level before the requested
    /// one is open.
    /// </summary>
    private bool isDone;
    public Text textTiShi;
    /// <summary>
    /// Set in Awake, so Start and SaveData depend on Awake having run first.
    /// </summary>
    private string filePath;

    public static GameCtrl instance;
    public GameObject loadingPanel;

    public AudioClip[] music;

    public Text GemText;
    private bool isPanel;
    public static bool isFristDie = true;
    private bool isPlayer;
    public Text _text;

    public static int playerDie;
    public string str;
    public int gameNum;

    /// <summary>
    /// Locked and unlocked display objects for one character.
    /// </summary>
    [System.Serializable]
    public struct Player
    {
        public GameObject NotUnlockPlayer;
        public GameObject UnlockPlayer;
    }
    /// <summary>
    /// Keys are level indices as strings, "0" to "14"; true at key k lets LoadScenes open scene k +
    /// 1.
    /// </summary>
    public Dictionary<string, bool> _sceneLoad = new Dictionary<string, bool>();
    /// <summary>
    /// PlayerPrefs keys for the characters; 1 means unlocked, 0 locked.
    /// </summary>
    private string[] players = { "player1", "player2", "player3", "player4", "player5", "player6", "player7" };

    private void Awake()
    {
        // Other scripts reach this object through instance, and DontDestroyOnLoad keeps it and its
        // dictionary through the scene loads it starts.
        instance = this;
        DontDestroyOnLoad(gameObject);


        DebugPlatformMesaage();

        DontDestroyOnLoad(this.gameObject);
        //初始化角色信息（是否解锁）
        foreach (var item in players)
        {
            // Only missing keys are set to 0, so unlocks saved earlier survive a restart.
            if (!PlayerPrefs.HasKey(item))
            {
                PlayerPrefs.SetInt(item, 0);
            }

        }
        // The first character is unlocked on every launch, whatever was stored.
        PlayerPrefs.SetInt("player1", 1);

        // Gems are kept as a float; every reader in these files uses GetFloat, so the type has to
        // stay the same.
        if (!PlayerPrefs.HasKey("Gems"))
        {
            PlayerPrefs.SetFloat("Gems", 0);
            
        }
        else { }
        PlayerPrefs.Save();


    }

    // Start is called before the first frame update
    private void Start()
    {
        // First run: create the file, fill keys "0" to "14" with false, then open key "0" so scene
        // 1 can load.
        if (!File.Exists(filePath))
        {
            StreamWriter writer = File.CreateText(filePath);
            writer.Dispose();
            writer.Close();
            for (int i = 0; i < 15; i++)
            {
                _sceneLoad.Add(i.ToString(), false);
            }
            _sceneLoad["0"] = true;
            string _jsonStr = JsonMapper.ToJson(_sceneLoad);
            File.WriteAllText(filePath, _jsonStr, Encoding.UTF8);
        }

        // Read back even right after creating it, so one path fills _sceneLoad in both cases.
        string filestr = File.ReadAllText(filePath);
        // 将JSON数据转化为关卡字典
        _sceneLoad = JsonMapper.ToObject<Dictionary<string, bool>>(filestr);
        bool isdone = false;
        // Key i drives livesBtn[i]: its Image child shows while the key is false and hides once it
        // is true, so livesBtn needs an entry for each key.
        for (int i = 0; i < _sceneLoad.Count; i++)
        {
            if (_sceneLoad.TryGetValue(i.ToString(), out isdone))
            {
                if (isdone)
                {
                    UIcontrol.instance.livesBtn[i].transform.Find("Image").gameObject.SetActive(false);
                }
                else
                {
                    UIcontrol.instance.livesBtn[i].transform.Find("Image").gameObject.SetActive(true);
                }
            }
        }
        //载入游戏角色
        int num = 0;
        foreach (var item in players)
        {
            num++;
            if (PlayerPrefs.GetInt(item) == 1)
            {
                Players[num - 1].UnlockPlayer.SetActive(true);
                Players[num - 1].NotUnlockPlayer.SetActive(false);
            }
        }
        // Default choice for a first run; OnPlayerClick loads the prefab by this name.
        if (!PlayerPrefs.HasKey("PlayerName"))
        {
            PlayerPrefs.SetString("PlayerName", "player1");
        }
    }
    private void Update()
    {
        // Refreshed every frame, so gem changes from any method appear without an explicit update.
        GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
    }
    /// <summary>
    /// Hides the loading panel; run by Invoke 0.3 seconds after it is shown.
    /// </summary>
    void loadingActive()
    {
        loadingPanel.SetActive(false);
    }

    #region 数据读取
    private void DebugPlatformMesaage()
    {
        filePath = Application.persistentDataPath + "//data.txt";
    }
    #endregion
    /// <summary>
    /// 关卡加载，获取信息
    /// </summary>
    /// <param name="sceneNum"></param>
    public void LoadScenes(int sceneNum)
    {
        // Scene numbers of 0 or less, and above 15, do nothing. Example: sceneNum 3 checks key "2"
        // and loads scene 3 only if it is true.
        if (sceneNum <= 0)
        {
            return;
        }
        else if (sceneNum >= 1 && sceneNum <= 15)
        {
            // A missing key leaves isDone false, which counts as locked.
            _sceneLoad.TryGetValue((sceneNum - 1).ToString(), out isDone);
            if (isDone)
            {
                SceneManager.LoadScene(sceneNum);
                // The character is made with DontDestroyOnLoad in OnPlayerClick, so it carries
                // into the scene just requested.
                OnPlayerClick();
                if (victoryObj.activeSelf)
                {
                    victoryObj.SetActive(false);
                }
                if (overObj.activeSelf)
                {
                    overObj.SetActive(false);
                }
            }
            else
            {
                // Started by name, so the coroutine has to stay a method called Hint on this
                // class.
                StartCoroutine("Hint", "尚未解锁！");
            }
        }
        else { }

    }
    public void FreeDima()
    {
        PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 10);
    }
    /// <summary>
    /// Shows the message in textTiShi for one second, then clears it.
    /// </summary>
    private IEnumerator TextTiShi(string data)
    {
        textTiShi.text = data;
        yield return new WaitForSeconds(1);
        textTiShi.text = string.Empty;
    }


    //回到主界面
    public void OnHomeClick()
    {
        victoryObj.SetActive(false);
        overObj.SetActive(false);
        // The panel is hidden 0.3 seconds later by loadingActive; the dictionary goes with this
        // object, while the file and PlayerPrefs keep the saved state.
        loadingPanel.SetActive(true);
        Invoke("loadingActive", 0.3f);
        SceneManager.LoadScene(0);
        Destroy(gameObject);

    }
    //角色的加载销毁问题
    public void OnPlayerClick()
    {
        // Unity names a clone "<prefab>(Clone)", which the comparison below relies on.
        string playerName = PlayerPrefs.GetString("PlayerName");
        // A different character chosen replaces the one already made.
        if (player != null && player.name != playerName + "(Clone)")
        {
            Destroy(player);
            player = null;
        }
        if (player == null)
        {
            // Loaded from Resources/prefabs by the chosen name, so every PlayerName value needs a
            // prefab of that name there.
            player = Instantiate(Resources.Load<GameObject>("prefabs/" + playerName), new Vector3(-1.6f, 2, 0.0f), Quaternion.identity);

        }
        else
        {
            // The same character already exists, so the setup below runs only for a new instance.
            return;
        }
        DontDestroyOnLoad(player);
        player.SetActive(true);
        player.GetComponent<Rigidbody2D>().simulated = true;
    }
    /// <summary>
    /// 角色的选择
    /// </summary>
    /// <param name="number"></param>
    public void playerSelect(int number)
    {

        // Numbers 1 to 6 map to player1 to player6; a locked character or any other number does
        // nothing.
        if (number == 1)
        {
            if (PlayerPrefs.GetInt("player1") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player1");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }

        }
        else if (number == 2)
        {
            if (PlayerPrefs.GetInt("player2") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player2");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }

        }
        else if (number == 3)
        {
            if (PlayerPrefs.GetInt("player3") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player3");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }
        }
        else if (number == 4)
        {
            if (PlayerPrefs.GetInt("player4") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player4");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }

        }
        else if (number == 5)
        {
            if (PlayerPrefs.GetInt("player5") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player5");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }

        }
        else if (number == 6)
        {
            if (PlayerPrefs.GetInt("player6") == 1)
            {
                PlayerPrefs.SetString("PlayerName", "player6");
                OnPlayerClick();
                StartCoroutine("Hint", "已选择");
            }
        }
        else { }
    }
    /// <summary>
    /// 角色购买选择
    /// </summary>
    /// <param name="number"></param>
    public void playerPay(int number)
    {
        foreach (var item in players)
        {
            if (item == "player1")
            {
                break;
            }
            if (PlayerPrefs.GetInt(item) == 1)
            {
                return;
            }
        }
        // Prices: 2 costs 120 gems, 3 costs 160, 4 costs 200, 5 costs 240, 6 costs 300, and 1 is
        // free. Example: with 150 gems, number 2 leaves 30, while number 3 only shows the price
        // hint.
        if (number == 1)
        {
            PlayerPrefs.SetInt("player1", 1);


        }
        else if (number == 2)
        {
            if (PlayerPrefs.GetFloat("Gems") >= 120)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") - 120);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                PlayerPrefs.SetInt("player2", 1);
                Players[1].UnlockPlayer.SetActive(true);
                Players[1].NotUnlockPlayer.SetActive(false);
                StartCoroutine("Hint", "购买成功!！");
            }
            else
            {
                StartCoroutine("Hint", "需要120钻石！");
            }


        }
        else if (number == 3)
        {
            if (PlayerPrefs.GetFloat("Gems") >= 160)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") - 160);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                PlayerPrefs.SetInt("player3", 1);
                Players[2].UnlockPlayer.SetActive(true);
                Players[2].NotUnlockPlayer.SetActive(false);
                StartCoroutine("Hint", "购买成功!！");
            }
            else
            {
                StartCoroutine("Hint", "需要160钻石！");
            }
        }
        else if (number == 4)
        {
            if (PlayerPrefs.GetFloat("Gems") >= 200)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") - 200);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                PlayerPrefs.SetInt("player4", 1);
                Players[3].UnlockPlayer.SetActive(true);
                Players[3].NotUnlockPlayer.SetActive(false);
                StartCoroutine("Hint", "购买成功!！");
            }
            else
            {
                StartCoroutine("Hint", "需要200钻石！");
            }
        }
        else if (number == 5)
        {
            if (PlayerPrefs.GetFloat("Gems") >= 240)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") - 240);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                PlayerPrefs.SetInt("player5", 1);
                Players[4].UnlockPlayer.SetActive(true);
                Players[4].NotUnlockPlayer.SetActive(false);
                StartCoroutine("Hint", "购买成功!！");
            }
            else
            {
                StartCoroutine("Hint", "需要240钻石！");
            }
        }
        else if (number == 6)
        {

            if (PlayerPrefs.GetFloat("Gems") >= 300)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") - 300);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                PlayerPrefs.SetInt("player6", 1);
                Players[5].UnlockPlayer.SetActive(true);
                Players[5].NotUnlockPlayer.SetActive(false);
                StartCoroutine("Hint", "购买成功!！");
            }
            else
            {
                StartCoroutine("Hint", "需要300钻石！");
            }
        }
        else { }
    }

    /// <summary>
    /// A num of 14 or more returns to scene 0 and destroys this object; smaller values go through
    /// LoadScenes, so the unlock check still applies.
    /// </summary>
    public void OnNextClick(int num)
    {
        if (num >= 14)
        {
            num = 0;
            StartCoroutine("Hint", "恭喜通关！");
            SceneManager.LoadScene(0);
            Destroy(gameObject);

        }
        else
        {
            LoadScenes(num);
        }
        victoryObj.SetActive(false);
        overObj.SetActive(false);
        loadingPanel.SetActive(true);
        Invoke("loadingActive", 0.3f);

    }

    /// <summary>
    /// Marks keys "0" to num true and the rest up to "13" false, then rewrites the whole file.
    /// Example: num 4 opens keys 0 to 4, so scenes 1 to 5 can load; key "14" is left as it was.
    /// </summary>
    public void SaveData(int num)
    {
        for (int i = 0; i < 14; i++)
        {
            if (i <= num)
            {
                _sceneLoad[i.ToString()] = true;
            }
            else
            {
                _sceneLoad[i.ToString()] = false;
            }
        }
        string _jsonStr = JsonMapper.ToJson(_sceneLoad);
        File.WriteAllText(filePath, _jsonStr, System.Text.Encoding.UTF8);
    }
    /// <summary>
    /// Shows the message in _text for half a second, then blanks it with a space.
    /// </summary>
    private IEnumerator Hint(string data)
    {
        _text.text = data;
        yield return new WaitForSeconds(0.5f);
        _text.text = " ";
    }
    /// <summary>
    /// Same as Hint, but holds the message for three seconds.
    /// </summary>
    private IEnumerator showGuangGao(string data)
    {
        _text.text = data;
        yield return new WaitForSeconds(3f);
        _text.text = " ";
    }
    public void setGuangGao()
    {
        StartCoroutine("showGuangGao", "点击广告，免费获得钻石！");
    }
    public void addDiam(string str)
    {
        // str has to parse as an integer; otherwise int.Parse throws and no gems are added.
        PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + int.Parse(str));
    }
    public void InterstitialPlay()
    {
        try
        {
            // Calls a static Java method through Unity's Android bridge, so it needs the Android
            // runtime with that class present.
            AndroidJavaClass jc = new AndroidJavaClass("com.misatra.yrttt.Advertising");
            jc.CallStatic("ShowInterstitialAd", new object[] { 1 });


            print("显示插屏广告==========");
        }
        catch (System.Exception)
        {
            throw;
        }
    }
    public void BannerPlay()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.misatra.yrttt.Advertising");
            // Same bridge as InterstitialPlay, called with no arguments.
            jc.CallStatic("ShowBannerAd");

            print("显示Banner广告==========");
        }
        catch (System.Exception)
        {
            throw;
        }
    }
}
