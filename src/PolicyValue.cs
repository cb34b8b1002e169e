/*
 * Lives across scenes and takes string messages: Dereference sets AllManage.CLID, AddDiamond
 * grants gems through UIcontrol, and OnAdButton asks Android for an interstitial ad.
 */
using UnityEngine;

public class PolicyValue : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
    void Start()
    {

    }
    public void Dereference(string strNum)
    {
        // int.Parse throws on non-numeric input, leaving CLID unchanged.
        int num = int.Parse(strNum);
        AllManage.CLID = num;
        Debug.Log("unity+++广告策略:" + AllManage.CLID);
    }
    public void AddDiamond(string str)
    {
        UIcontrol.instance.AddProp();
    }
    /// <summary>
    /// 播放广告
    /// </summary>
    public void OnAdButton()
    {
        try
        {
            AndroidJavaClass jc = new AndroidJavaClass("com.misatra.yrttt.Advertising");
            jc.CallStatic("ShowInterstitialAd", new object[] { 2 });


            print("显示插屏广告==========");
        }
        catch
        {
            throw;
        }
    }
}
