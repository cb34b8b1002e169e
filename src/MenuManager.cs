/*
 * Runs the world selector, with one menu button per world map; a button counts as unlocked when
 * its Image holds unlockSprite. Start and Initialization both reload the level data and unlock one
 * world, plus one more for each passed Boss level. Both then select the first world and, when
 * GameManager.loadSceneName names a level just played, reselect that level's world. They advance
 * to the next world when a Boss was played and the next world's first level is in state 1.
 * levelMapMenuBtnEvent serves clicks with sound and a scale reset, while levelMapMenuBtn switches
 * silently.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    /// <summary>
    /// levelMaps is indexed by the integer value of each menu button's name, so the buttons must be
    /// named 0, 1, 2 and so on to match.
    /// </summary>
    public GameObject[] levelMaps;
    public GameObject[] levelMapMenuBtns;
    public Sprite unlockSprite;
    public Sprite lockedSprite;
    public GameObject btnEffect;
    void Awake()
    {

    }
    void Start()
    {
        XmlManager.Instance.LoadXml();//加载.xml文件
        // num starts at 1 so the first world is always open. For example, with two Boss levels in
        // state 3, num becomes 3, so buttons 0 to 2 get unlockSprite and the rest get
        // lockedSprite.
        int num = 1;
        foreach (string levelName in XmlManager.Instance.levelInfoDict.Keys)  //遍历数据字典的key 每一个key代表一个关卡的名称
        {
            if (levelName.Contains("Boss") && XmlManager.Instance.levelInfoDict[levelName].state > 2)//包含目标字符串且状态为大于2（已通过）
            {
                num++ ;
            }
        }
        for (int i = 0; i < levelMapMenuBtns.Length; i++)  //对五个关卡按钮状态进行判断（目前显示进度的大小）
        {
            if (i < num)
            {
                levelMapMenuBtns[i].GetComponent<Image>().sprite = unlockSprite; //为“开启”状态
            }
            else
            {
                levelMapMenuBtns[i].GetComponent<Image>().sprite = lockedSprite;   //为“未开启”状态
            }
        }
        // The first world is selected before the loadSceneName check, so an entry with an empty
        // name still shows a map; for a locked button, levelMapMenuBtn does nothing and the
        // current map stays.
        levelMapMenuBtn(levelMapMenuBtns [0]); //默认选择第一个按钮

        if (GameManager.Instance.loadSceneName != string.Empty)
        {
            // Substring(0, 6) needs a name at least six characters long, such as World2-1, and
            // throws otherwise; only the world prefix is compared, so any level of that world
            // selects it.
            if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World1"))//包含目标字符串
            {
                levelMapMenuBtn(levelMapMenuBtns[0]);
                // Indexing World2-1 directly requires that key in levelInfoDict. The jump to the
                // next world only takes effect if that button already has unlockSprite, which
                // needs a Boss level counted above.
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World2-1"].state == 1)  
                {
                    levelMapMenuBtn(levelMapMenuBtns[1]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World2"))
            {
                levelMapMenuBtn(levelMapMenuBtns[1]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World3-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[2]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World3"))
            {
                levelMapMenuBtn(levelMapMenuBtns[2]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World4-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[3]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World4"))
            {
                levelMapMenuBtn(levelMapMenuBtns[3]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World5-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[4]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World5"))
            {
                // World5 has no next world, and this branch goes through the click handler, so it
                // also plays the button sound and resets button scales.
                levelMapMenuBtnEvent(levelMapMenuBtns[4]);
            }
        }

    }

    /// <summary>
    /// Same steps as Start, public so OpenAllLevelResult can recompute the unlocked worlds after
    /// rewriting every level's state.
    /// </summary>
    public void Initialization()
    {
        XmlManager.Instance.LoadXml();
        int num = 1;
        foreach (string levelName in XmlManager.Instance.levelInfoDict.Keys)
        {
            if (levelName.Contains("Boss") && XmlManager.Instance.levelInfoDict[levelName].state > 2)
            {
                num++;
            }
        }
        for (int i = 0; i < levelMapMenuBtns.Length; i++)
        {
            if (i < num)
            {
                levelMapMenuBtns[i].GetComponent<Image>().sprite = unlockSprite;
            }
            else
            {
                levelMapMenuBtns[i].GetComponent<Image>().sprite = lockedSprite;
            }
        }

        levelMapMenuBtn(levelMapMenuBtns[0]);

        if (GameManager.Instance.loadSceneName != string.Empty)
        {
            if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World1"))
            {
                levelMapMenuBtn(levelMapMenuBtns[0]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World2-1"].state == 1)  
                {
                    levelMapMenuBtn(levelMapMenuBtns[1]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World2"))
            {
                levelMapMenuBtn(levelMapMenuBtns[1]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World3-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[2]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World3"))
            {
                levelMapMenuBtn(levelMapMenuBtns[2]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World4-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[3]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World4"))
            {
                levelMapMenuBtn(levelMapMenuBtns[3]);
                if (GameManager.Instance.loadSceneName.Contains("Boss") && XmlManager.Instance.levelInfoDict["World5-1"].state == 1)
                {
                    levelMapMenuBtn(levelMapMenuBtns[4]);
                }
            }
            else if (GameManager.Instance.loadSceneName.Substring(0, 6).Contains("World5"))
            {
                levelMapMenuBtnEvent(levelMapMenuBtns[4]);
            }
        }
    }

    void Update()
    {

    }

    //五大关卡选择按钮时间
    public void levelMapMenuBtnEvent(GameObject obj)
    {
        // The sprite reference doubles as the unlocked flag set by Start or Initialization, so
        // clicks on locked buttons are ignored without sound.
        if (obj.GetComponent<Image>().sprite == unlockSprite)
        {
            SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);  //播放相应的音效（点击按钮）
            for (int i = 0; i < levelMapMenuBtns.Length; i++)//重置五个按钮的大小
            {
                levelMapMenuBtns[i].transform.localScale = new Vector3(1, 1, 1);
            }
            btnEffect.transform.position = obj.transform.position;//选择按钮下方的光标的运动效果
            for (int j = 0; j < levelMaps.Length; j++)//  首先将所有关卡部分关闭
            {
                levelMaps[j].SetActive(false);
            }
            // int.Parse throws FormatException for a non-numeric name, and the index must be below
            // levelMaps.Length; all maps are hidden first, so only the chosen one stays active.
            levelMaps[int.Parse(obj.name)].SetActive(true); //名字更所以要转化为int（被点中的按钮）相应输出

        }
    }

    /// <summary>
    /// Same selection as levelMapMenuBtnEvent but without the sound or scale reset, used when the
    /// menu picks a world itself rather than from a click.
    /// </summary>
    public void levelMapMenuBtn(GameObject obj)
    {
        if (obj.GetComponent<Image>().sprite == unlockSprite)
        {

            btnEffect.transform.position = obj.transform.position;
            for (int j = 0; j < levelMaps.Length; j++)
            {
                levelMaps[j].SetActive(false);
            }
            levelMaps[int.Parse(obj.name)].SetActive(true);

        }


    }



}
