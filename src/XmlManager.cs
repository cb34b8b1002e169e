using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using System.IO;

public class XmlManager : MonoBehaviour {

    // 读取XML数据
    // 关卡地图图片信息字典
    public Dictionary<string, LevelInfo> levelInfoDict = new Dictionary<string, LevelInfo>();
    public static XmlManager Instance;
    string xmlString = string.Empty;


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
    }

    // Use this for initialization
    void Start () {
        loadXmlInApplication();
    }

    public void AddXml(string levelName, int stateInfo, int priceInfo)
    {
        bool flag = true;
#if UNITY_EDITOR
        string path = Application.streamingAssetsPath + "/LevelInfo.xml";
#else
        string path = Application.persistentDataPath + "/LevelInfo.xml";
        Debug.Log("not on UNITY_EDITOR");
#endif
        if (File.Exists(path))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlNode root = doc.FirstChild;
            XmlNodeList nodeList = root.ChildNodes;
            foreach (XmlNode item in nodeList)
            {
                if (item.Attributes[0].Value == levelName)
                {
                    flag = false;
                }
            }

            if (flag)
            {
                XmlElement newLevel = doc.CreateElement("Level");
                newLevel.SetAttribute("Name", levelName);
                XmlElement state = doc.CreateElement("State");
                state.InnerText = stateInfo.ToString();
                XmlElement star1 = doc.CreateElement("Star1");
                star1.InnerText = "0";
                XmlElement star2 = doc.CreateElement("Star2");
                star2.InnerText = "0";
                XmlElement star3 = doc.CreateElement("Star3");
                star3.InnerText = "0";
                XmlElement price = doc.CreateElement("Price");
                price.InnerText = priceInfo.ToString();

                newLevel.AppendChild(state);
                newLevel.AppendChild(star1);
                newLevel.AppendChild(star2);
                newLevel.AppendChild(star3);
                newLevel.AppendChild(price);

                root.AppendChild(newLevel);
                doc.Save(path);
                Debug.Log("添加成功！！");
            }
        }
    }

    public void LoadXml()
    {
#if UNITY_EDITOR
        string xmlpath = Application.streamingAssetsPath + "/LevelInfo.xml";
#else  
        string xmlpath = Application.persistentDataPath + "/LevelInfo.xml";
        Debug.Log("not on UNITY_EDITOR");
#endif
        if (File.Exists(xmlpath))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(xmlpath);
            XmlNode root = doc.FirstChild;
            XmlNodeList nodeList = root.ChildNodes;
            foreach(XmlNode item in nodeList)
            {
                LevelInfo levelInfo = new LevelInfo();
                levelInfo.name = item.Attributes[0].Value;
                
                foreach(XmlNode node in item.ChildNodes)
                {
                    if(node.Name == "State")
                    {
                        levelInfo.state = int.Parse(node.InnerText);
                    }
                    if(node.Name == "Star1")
                    {
                        levelInfo.star1 = int.Parse(node.InnerText);
                    }
                    else if(node.Name == "Star2")
                    {
                        levelInfo.star2 = int.Parse(node.InnerText);
                    }
                    else if(node.Name == "Star3")
                    {
                        levelInfo.star3 = int.Parse(node.InnerText);
                    }
                    else if(node.Name == "Price")
                    {
                        levelInfo.price = int.Parse(node.InnerText);
                    }
                }

                if(levelInfoDict.ContainsKey(levelInfo.name))
                {
                    levelInfoDict[levelInfo.name] = levelInfo;
                }
                else
                {
                    levelInfoDict.Add(levelInfo.name, levelInfo);
                }
            }
        }    
    }

    IEnumerator LoadXmlFile()
    {
        string path = Application.streamingAssetsPath + "/LevelInfo.xml";
        WWW www = new WWW(path);
        yield return www;
        xmlString = www.text;
        XmlDocument doc = new XmlDocument();
        doc.XmlResolver = null;
        doc.LoadXml(xmlString);
        string savePath = Application.persistentDataPath + "/LevelInfo.xml";
        doc.Save(savePath);
    }

    public void loadXmlInApplication()
    {
        string savePath = Application.persistentDataPath + "/LevelInfo.xml";
        if (!File.Exists(savePath))
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                StartCoroutine(LoadXmlFile());
                Debug.Log("unity in Android!!!>>>>>>>>>>>");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Debug.Log("unity in iphone!!!>>>>>>>>>>>");
                string path = Application.streamingAssetsPath + "/LevelInfo.xml";

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(path);
                string currentPath = Application.persistentDataPath + "/LevelInfo.xml";
                doc.Save(currentPath);
            }
        }
        else
        {
            AddXml("World5-1", 1, 0);
            AddXml("World5-2", 0, 3);
            AddXml("World5-3", 0, 3);
            AddXml("World5-4", 0, 3);
        }
    }

    /// <summary>
    /// 更新XML状态
    /// </summary>
    public void UpdateXml(string levelName, string infoName, int value)
    {
#if UNITY_EDITOR
        string path = Application.streamingAssetsPath + "/LevelInfo.xml";
#else
        string path = Application.persistentDataPath + "/LevelInfo.xml";
        Debug.Log("not on UNITY_EDITOR");
#endif
        if (File.Exists(path))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlNode root = doc.FirstChild;
            XmlNodeList nodeList = root.ChildNodes;

            foreach (XmlNode item in nodeList)
            {
                if (item.Attributes[0].Value == levelName)
                {
                    foreach (XmlNode node in item.ChildNodes)
                    {
                        if (node.Name == infoName)
                        {
                            node.InnerText = value.ToString();
                        }
                    }
                }
            }
            doc.Save(path);
        }
    }

    public void UpdateXmlPrice()
    {
#if UNITY_EDITOR
        string path = Application.streamingAssetsPath + "/LevelInfo.xml";
#else
        string path = Application.persistentDataPath + "/LevelInfo.xml";
        Debug.Log("not on UNITY_EDITOR");
#endif
        if (File.Exists(path))
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.Load(path);
            XmlNode root = doc.FirstChild;
            XmlNodeList nodeList = root.ChildNodes;

            foreach (XmlNode item in nodeList)
            {
                if (item.Attributes[0].Value == "World1-2" || item.Attributes[0].Value == "World1-3A" || item.Attributes[0].Value == "World1-5")
                {
                    foreach (XmlNode node in item.ChildNodes)
                    {
                        if (node.Name == "Price")
                        {
                            node.InnerText = "1";
                        }
                    }
                }
                else if (item.Attributes[0].Value == "World1-3B" || item.Attributes[0].Value == "World1-4" || item.Attributes[0].Value == "World1-Care" || item.Attributes[0].Value == "World2-2" ||
                    item.Attributes[0].Value == "World2-3" || item.Attributes[0].Value == "World2-4" || item.Attributes[0].Value == "World2-5" || item.Attributes[0].Value == "World3-2"
                    )
                {
                    foreach (XmlNode node in item.ChildNodes)
                    {
                        if (node.Name == "Price")
                        {
                            node.InnerText = "2";
                        }
                    }
                }
            }
            doc.Save(path);
        }
    }
}
