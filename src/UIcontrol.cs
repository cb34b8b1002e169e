/*
 * Drives the main menu: switches between the panels in uiObj, wires each level button to
 * GameCtrl.LoadScenes, and runs the gem shop. A purchase goes from pay, which stores propID and
 * calls Pay on the Android activity, to the result methods, which credit 100 or 200 gems for the
 * stored ID or show a hint. Gems live in PlayerPrefs as a float, shared with GameCtrl.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class UIcontrol : MonoBehaviour
{
    public GameObject playUI;
    public GameObject levelUI;

    public Button[] mainBtn;
    public GameObject[] uiObj;
    public Button[] livesBtn;

    /// <summary>
    /// Set in Awake so GameCtrl.Start can reach livesBtn.
    /// </summary>
    public static UIcontrol instance;

    public GameObject StoreUI;
    /// <summary>
    /// Kept between pay and the payment result, which credits gems by it.
    /// </summary>
    int propID;
    float money;
    string propName;
    public Text HintText;
    public Text GemText;
    public int i;

    private void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        // The buttons are crossed: mainBtn[1] shows uiObj[0] and mainBtn[0] shows uiObj[1].
        mainBtn[1].onClick.AddListener(delegate ()
        {
            StartBtn(0);
        });
        mainBtn[0].onClick.AddListener(delegate ()
        {
            StartBtn(1);
        });
        LiveBtnClick();
        GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
    }
    public void StoreClick(int number)
    {
        if (number == 1)
        {
            StoreUI.SetActive(true);
        }
        else if (number == 2)
        {
            StoreUI.SetActive(false);
        }
    }
    #region 购买道具
    /// <summary>
    /// Numbers other than 1 and 2 keep the name and price of the previous call while propID takes
    /// the new number.
    /// </summary>
    public void pay(int number)
    {
        propID = number;
        if (number == 1)
        {
            //道具ID， 道具价格（元）， 道具名称
            propName = "充值100钻石";
            money = 10;
        }
        else if (number == 2)
        {
            propName = "充值200钻石";
            money = 20;
        }

        // Sends ID, price and name as strings to the current Android activity; the using blocks
        // release the Java references.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))//指向unity的Activity
            {
                jo.Call("Pay", new object[] { propID.ToString(), money.ToString(), propName.ToString() });
            }
        }

    }
    /// <summary>
    /// 支付结果
    /// </summary>
    /// <param name="str"></param>
    public void DwonZuanShi(string str)
    {
        // Only the exact success string credits gems: ID 1 adds 100 and ID 2 adds 200, and both
        // close the store.
        if (str == "支付成功")
        {
            if (propID == 1)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 100);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                StartCoroutine("Hint", "购买成功!");
                StoreUI.SetActive(false);
            }
            else if (propID == 2)
            {
                PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 200);
                GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
                StartCoroutine("Hint", "购买成功!");
                StoreUI.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 消费补发
    /// </summary>
    /// <param name="str"></param>
    public void ReissueDaoJu(string str)
    {
        // Credits by the number passed in, not by propID; non-numeric input throws in int.Parse.
        int num = int.Parse(str);
        if (num == 1)
        {
            PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 100);
            GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
        }
        else if (num == 2)
        {
            PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 200);
            GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
        }
    }

    /// <summary>
    /// Adds 10 gems; PolicyValue.AddDiamond calls it.
    /// </summary>
    public void AddProp()
    {
        PlayerPrefs.SetFloat("Gems", PlayerPrefs.GetFloat("Gems") + 10);
        GemText.text = PlayerPrefs.GetFloat("Gems").ToString();
    }

    public void onErrorResponse(string str)
    {
        if (str == "支付失败")
        {
            StartCoroutine("Hint", "支付失败!");
        }
    }
    public void onPayFailResponse(string str)
    {
        if (str == "支付取消")
        {
            StartCoroutine("Hint", "取消支付!");
        }
    }
    #endregion
    /// <summary>
    /// 滑动
    /// </summary>
    public void StartBtn(int a)
    {
        // Shows only uiObj[a]; a negative a hides every panel, while a value past the end returns
        // before anything changes.
        if (a >= uiObj.Length)
        {
            return;
        }


        for (int i = 0; i < uiObj.Length; i++)
        {
            if (a == i)
            {
                uiObj[a].SetActive(true);
            }
            else
            {
                uiObj[i].SetActive(false);
            }
        }

    }
    /// <summary>
    /// Each level button passes its own name as the scene number, so names must be integers;
    /// foreach gives each closure its own item.
    /// </summary>
    public void LiveBtnClick()
    {
        foreach (var item in livesBtn)
        {
            item.onClick.AddListener(delegate ()
            {
                GameCtrl.instance.LoadScenes(int.Parse(item.name));
            });
        }
    }
    /// <summary>
    /// Shows the message in HintText for half a second, then blanks it with a space.
    /// </summary>
    private IEnumerator Hint(string data)
    {
        HintText.text = data;
        yield return new WaitForSeconds(0.5f);
        HintText.text = " ";
    }
}
