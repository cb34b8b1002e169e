using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Moves the finger tip back and forth by (-35, 35) from where it stands, looping without end.
/// </summary>
public class FingerTip : MonoBehaviour
{
    void OnEnable()
    {
        fingertip();//使手指提示跳动
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    //使手指提示跳动
    void fingertip()
    {
        Hashtable hash = new Hashtable();
        hash.Add("x", -35f); //位移的数值
        hash.Add("y", 35f);//位移的数值
        hash.Add("EaseType", iTween.EaseType.easeInQuad); //缓动类型
        hash.Add("looptype", iTween.LoopType.pingPong); //循环方式为正反方向
        iTween.MoveAdd(gameObject, hash);


    }
}
