/*
 * When enabled, fits the map backgrounds to the canvas. After a purchase succeeds, it opens every
 * level: it saves the AllLevelKey flag and rewrites each level's state to 3 in the XML. It then
 * has MenuManager recompute the unlocked worlds and asks the visible level buttons to redraw
 * themselves.
 */
using UnityEngine;

public class OpenAllLevelResult : MonoBehaviour
{
    public GameObject menu;

    public GameObject mapCanvas;
    public static OpenAllLevelResult instance = null;
    public GameObject BuyOpenAllLevelKeyBtn;
    public GameObject NoBuyOpenAllLevelKeyBtn;
    public GameObject OpenAllLevelsBuyPanel;

    void OnEnable()
    {
        // Each mapCanvas child's first child is scaled by one factor so it covers the canvas. For
        // example, a 1920x1080 canvas and a 1600x1000 item give nX 1.2 and nY 1.08; both sides are
        // short, so n takes the larger 1.2 and the item becomes 1920x1200.
        float scaleX = mapCanvas.transform.GetComponent<RectTransform>().sizeDelta.x;
        float scaleY = mapCanvas.transform.GetComponent<RectTransform>().sizeDelta.y;
        for (int i = 0; i < mapCanvas.transform.childCount; i++) //遍历所有child
        {
            if (mapCanvas.transform.GetChild(i).childCount > 0) 
            {
                GameObject item = mapCanvas.transform.GetChild(i).GetChild(0).gameObject; 

                float itemSizeX = item.transform.GetComponent<RectTransform>().sizeDelta.x;
                float itemSizeY = item.transform.GetComponent<RectTransform>().sizeDelta.y;

                float nX = scaleX / itemSizeX;
                float nY = scaleY / itemSizeY;

                float n = 1; 

                // If only one side is short, only that ratio is used. An item already at least as
                // large as the canvas keeps n at 1, so enabling again after a resize leaves it
                // unchanged.
                if (itemSizeX < scaleX && itemSizeY < scaleY) //适配屏幕变化标记（非匹配屏幕）
                {
                    n = (nX > nY) ? nX : nY;
                }
                else if (itemSizeX < scaleX)
                {
                    n = nX;
                }
                else if (itemSizeY < scaleY)
                {
                    n = nY;
                }

                Vector2 newItemSize = item.transform.GetComponent<RectTransform>().sizeDelta * n;
                item.transform.GetComponent<RectTransform>().sizeDelta = newItemSize;    //重新设置尺寸

            }
        }
    }
    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    void Update()
    {

    }
    //解锁成功
    public void OpenAllLevelsSuccess()
    {
        SoundManager.instance.PlaySound(SoundManager.instance.UI_BuyBtn); //播放音效

        BuyOpenAllLevelKeyBtn.SetActive(false);  //关闭按钮
        NoBuyOpenAllLevelKeyBtn.SetActive(true);
        OpenAllLevelsBuyPanel.SetActive(false);  //关闭面板
        
        PlayerPrefs.SetInt("AllLevelKey",1);
        XmlManager.Instance.LoadXml();//由于解锁状态可能已经发生改变，首先加载.xml文件     重要的动作
        foreach (string levelName in XmlManager.Instance.levelInfoDict.Keys)  //遍历数据字典中关键字的集合
        {
            // States are rewritten for every key, Boss levels included, so MenuManager counts
            // every Boss as passed and unlocks every world.
            XmlManager.Instance.UpdateXml(levelName, "State", 3); //将每个关卡的状态设为3
            if (levelName.Contains("Boss"))
            {
               
                    XmlManager.Instance.UpdateXml(levelName, "State", 3); //将Boss关卡的状态设为3
               
            }
        }
        menu.GetComponent<MenuManager>().Initialization(); //对菜单按钮  
        // The walk goes three levels deep and only through active objects, so buttons on hidden
        // world maps are not redrawn here. BroadcastMessage calls chooseLevelBtn_Awake on each
        // reached object and its children.
        if (mapCanvas.transform.childCount > 0) //遍历五大选关按钮中对应的关卡对象
        {
            for (int i = 0; i < mapCanvas.transform.childCount; i++)
            {
                if (mapCanvas.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    for (int j = 0; j < mapCanvas.transform.GetChild(i).childCount; j++)
                    {
                        if (mapCanvas.transform.GetChild(i).GetChild(j).gameObject.activeInHierarchy)
                        {
                            for (int k = 0; k < mapCanvas.transform.GetChild(i).GetChild(j).childCount; k++)
                            {
                                if (mapCanvas.transform.GetChild(i).GetChild(j).GetChild(k).gameObject.activeInHierarchy)
                                {
                                    mapCanvas.transform.GetChild(i).GetChild(j).GetChild(k).BroadcastMessage("chooseLevelBtn_Awake"); //发送消息
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
