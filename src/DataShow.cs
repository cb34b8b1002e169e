/*
 * Seeds the player's saved values on the first run, starts the title music, and writes the saved
 * stars, lives, coins and bullet count into four Text fields. The static instance points at the
 * most recently woken copy, so other code can call showData after a value changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class DataShow : MonoBehaviour
{
    public static DataShow instance = null;

    public Text openLevelStarText;//已开启的关卡数量的星星数
    public Text lifeValueText;//生命数量
    public Text coinsText;//金币数量
    public Text bulletText;//当前可携带的子弹数量

    void Awake()
    {
        instance = this;

        // Later launches find isFirst already set to 1 and keep their values; Coins is never
        // seeded here and reads as 0 until something writes it.
        if (PlayerPrefs.GetInt("isFirst", 0) == 0)  //根据PlayerPrefs判断
        {
            PlayerPrefs.SetInt("MaxBulletNum",5); //  在第一次进的时候 进行游戏初始化
            PlayerPrefs.SetInt("ReviveMushroom",3);
            PlayerPrefs.SetInt("Star", 0);


            PlayerPrefs.SetInt("isFirst", 1);  //将第一次改为1 从而不再初始化数值
        }
        MusicManager.instance.PlayMusic(MusicManager.instance.BGM_Title);  //播放背景音乐
    }
    void Start()
    {
        showData();//对数据进行显示
    }

    // Update is called once per frame
    void Update()
    {

    }

    //显示数据
    public void showData()
    {
        openLevelStarText.text = PlayerPrefs.GetInt("Star", 0).ToString ();
        lifeValueText.text = PlayerPrefs.GetInt("ReviveMushroom", 0).ToString();
        coinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
        bulletText.text = PlayerPrefs.GetInt("MaxBulletNum", 0).ToString();
    }

}
