/*
 * On each enable, shows one randomly chosen entry of Tips and writes the saved ReviveMushroom
 * count after an equals sign.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LifeTips : MonoBehaviour
{
    public GameObject[] Tips;
    public Text lifeText;//显示蘑菇的数量
    void OnEnable()
    {
        // The int overload of Random.Range excludes its upper bound, so random is always a valid
        // index; with an empty Tips the loop does nothing.
        int random = Random.Range(0, Tips.Length);
        for (int i = 0; i < Tips.Length; i++)
        {
            if (i == random) //执行一次随机策划给的提示语
            {
                Tips[i].SetActive(true);
            }
            else
            {
                Tips[i].SetActive(false);
            }
        }
        lifeText.text = "=" + PlayerPrefs.GetInt("ReviveMushroom", 0).ToString(); //显示数据
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
