/*
 * Drives one level button on a map: the GameObject's own name is the key into
 * XmlManager.Instance.levelInfoDict, and the LevelInfo found there picks the button sprite, the
 * New badge and which star child is shown. Awake does this once when the button first becomes
 * active, and chooseLevelBtn_Awake repeats the same steps so OpenAllLevelResult can redraw the
 * button after rewriting level data. On click, the same state decides whether to open the cost
 * panel, unlock the level for free, or store the level name in GameManager and load
 * TransitionScene. A shared PlayerPrefs flag limits the finger hint to a single showing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseLevelBtn : MonoBehaviour
{
    /// <summary>
    /// Opened by LevelBtnEvent when a level in state 1 has a positive price; CostStarText next to
    /// it receives that price.
    /// </summary>
    public GameObject CostStarUnlockLevelPanel;
    public Text CostStarText;
    public GameObject LifeTips;
    /// <summary>
    /// Child "Stars" holds children named "1", "2" and "3", and at most one of them is shown for
    /// the earned star total.
    /// </summary>
    GameObject Stars;
    GameObject NewLevelImage;
    /// <summary>
    /// Chosen by state: passBtnLevel for state 3, notPassBtnLevel for state 2, notOpenBtnLevel for
    /// states 0 and 1.
    /// </summary>
    public Sprite passBtnLevel;
    public Sprite notPassBtnLevel;
    public Sprite notOpenBtnLevel;

    /// <summary>
    /// When this is null, Awake, chooseLevelBtn_Awake and LevelBtnEvent all skip the hint.
    /// </summary>
    public GameObject m_fingertip;//当第一次进入7关的时候，显示手指提示,此代码所有关卡均有，做以下7关的判断

    /// <summary>
    /// Needs direct children named Stars and New and an Image on this object; a missing child makes
    /// the .gameObject access throw before any state is drawn.
    /// </summary>
    void Awake()
    {
        Stars = transform.FindChild("Stars").gameObject;
        NewLevelImage = transform.FindChild("New").gameObject;
        XmlManager.Instance.LoadXml(); //加载.xml文件

        // A button whose name has no entry keeps the sprite and children set in the scene, and it
        // also fails the hint check below.
        if (XmlManager.Instance.levelInfoDict.ContainsKey(gameObject.name))//关卡数据字典是否包含当前的key  即为当前关卡的名字
        {
            LevelInfo myLevelInfo = XmlManager.Instance.levelInfoDict[gameObject.name];  //通过字符串取出当前情况信息
            // States 0 and 1 share the closed sprite and differ only in the New badge; a state
            // outside 0 to 3 leaves the button as authored.
            if (myLevelInfo.state == 0)//根据当前关卡状态达到关卡图标的显示与隐藏
            {
                GetComponent<Image>().sprite = notOpenBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                Stars.SetActive(false);
            }
            else if (myLevelInfo.state == 1)
            {
                GetComponent<Image>().sprite = notOpenBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(true);
                Stars.SetActive(false);
            }
            else if (myLevelInfo.state == 2)
            {
                GetComponent<Image>().sprite = notPassBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                Stars.SetActive(false);
            }
            else if (myLevelInfo.state == 3)
            {
                GetComponent<Image>().sprite = passBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                // The three star values are summed, and the total picks one child. For example,
                // star1=1, star2=0, star3=1 gives 2, which shows only child "2". A total above 3
                // or below 0 matches no branch and leaves Stars as authored.
                if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 0)
                {
                    Stars.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 1)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(true);
                    Stars.transform.FindChild("2").gameObject.SetActive(false);
                    Stars.transform.FindChild("3").gameObject.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 2)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(false);
                    Stars.transform.FindChild("2").gameObject.SetActive(true);
                    Stars.transform.FindChild("3").gameObject.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 3)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(false);
                    Stars.transform.FindChild("2").gameObject.SetActive(false);
                    Stars.transform.FindChild("3").gameObject.SetActive(true);
                }

            }
        }

        // PlayerPrefs.GetInt returns 0 for an unset key, so the first state-2 button to wake shows
        // the hint and sets "fingertip" to 1. After that, every later wake of a state-2 button
        // hides its hint.
        if (m_fingertip != null && XmlManager.Instance.levelInfoDict.ContainsKey(gameObject.name) && XmlManager.Instance.levelInfoDict[gameObject.name].state == 2)
        {
            if (PlayerPrefs.GetInt("fingertip") == 0)
            {
                m_fingertip.SetActive(true);
                PlayerPrefs.SetInt("fingertip", 1);
            }
			else 
			{
                m_fingertip.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Same steps as Awake, kept public so it can be invoked by name through BroadcastMessage;
    /// Awake itself runs only once per object, so any change to the drawing rules must be made in
    /// both methods.
    /// </summary>
    public void chooseLevelBtn_Awake()
    {
        Stars = transform.FindChild("Stars").gameObject;
        NewLevelImage = transform.FindChild("New").gameObject;
        XmlManager.Instance.LoadXml();

        if (XmlManager.Instance.levelInfoDict.ContainsKey(gameObject.name))
        {
            LevelInfo myLevelInfo = XmlManager.Instance.levelInfoDict[gameObject.name];
            if (myLevelInfo.state == 0)
            {
                GetComponent<Image>().sprite = notOpenBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                Stars.SetActive(false);
            }
            else if (myLevelInfo.state == 1)
            {
                GetComponent<Image>().sprite = notOpenBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(true);
                Stars.SetActive(false);

            }
            else if (myLevelInfo.state == 2)
            {
                GetComponent<Image>().sprite = notPassBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                Stars.SetActive(false);

            }
            else if (myLevelInfo.state == 3)
            {
                GetComponent<Image>().sprite = passBtnLevel;
                GetComponent<Image>().SetNativeSize();
                NewLevelImage.SetActive(false);
                if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 0)
                {
                    Stars.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 1)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(true);
                    Stars.transform.FindChild("2").gameObject.SetActive(false);
                    Stars.transform.FindChild("3").gameObject.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 2)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(false);
                    Stars.transform.FindChild("2").gameObject.SetActive(true);
                    Stars.transform.FindChild("3").gameObject.SetActive(false);
                }
                else if (myLevelInfo.star1 + myLevelInfo.star2 + myLevelInfo.star3 == 3)
                {
                    Stars.SetActive(true);
                    Stars.transform.FindChild("1").gameObject.SetActive(false);
                    Stars.transform.FindChild("2").gameObject.SetActive(false);
                    Stars.transform.FindChild("3").gameObject.SetActive(true);
                }

            }
        }
        if (m_fingertip != null && XmlManager.Instance.levelInfoDict.ContainsKey(gameObject.name) && XmlManager.Instance.levelInfoDict[gameObject.name].state == 2)
        {
            if (PlayerPrefs.GetInt("fingertip") == 0)
            {
                m_fingertip.SetActive(true);
                PlayerPrefs.SetInt("fingertip", 1);
            }
            else
            {
                m_fingertip.SetActive(false);
            }
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //选关按钮触发事件
    public void LevelBtnEvent()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_Btn);//播放按钮音效
        
            // The click sound has already played even when the name has no entry or the level is
            // in state 0 and nothing else happens.
            if (XmlManager.Instance.levelInfoDict.ContainsKey(gameObject.name))
            {
                if (m_fingertip != null && m_fingertip.activeInHierarchy)
                {
                    m_fingertip.SetActive(false);
                }
                // Stored before the state check, so a click on a state-0 or priced level is still
                // recorded here.
                GameManager.Instance.levelChooseBtnName = gameObject.name;  //赋值选择关卡
                LevelInfo myLevelInfo = XmlManager.Instance.levelInfoDict[gameObject.name]; //通过字符串取出当前情况信息
                if (myLevelInfo.state == 0)//如果没有开启
                {

                }

                else if (myLevelInfo.state == 1)  //如果开启了 但是没通过
                {
                    // A free state-1 level is written as state 2 before loading, so on return it
                    // shows the not-passed sprite and qualifies for the hint; a priced one only
                    // opens the panel and loads nothing.
                    if (myLevelInfo.price > 0)
                    {
                        CostStarUnlockLevelPanel.SetActive(true);
                        CostStarText.text = myLevelInfo.price.ToString();
                    }
                    else
                    {
                        XmlManager.Instance.UpdateXml(gameObject.name, "State", 2);
                        GameManager.Instance.loadSceneName = gameObject.name;
                        SceneManager.LoadScene("TransitionScene"); //加载选择的关卡
                    }
                }
                else                      //如果已解锁或已通过
                {
                    // Every state other than 0 and 1 lands here, so states 2 and 3 both load
                    // directly without touching the XML; MenuManager later reads loadSceneName to
                    // reselect this level's world.
                    GameManager.Instance.loadSceneName = gameObject.name;
                    SceneManager.LoadScene("TransitionScene"); //加载选择的关卡
                }
            }
        
    }

}
