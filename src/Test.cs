using UnityEngine;
using UnityEngine.UI;
public class Test : MonoBehaviour
{
    public Text UIText;
    private float timer;
    // Start is called before the first frame update
    void Start()
    {
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime * 2; //计时器每秒循环一次，通过这样的做法可以实现文本忽隐忽现
        // The remainder is above 1.5 only in the last quarter of each cycle, so the text blanks
        // for 0.25 s every second.
        if (timer % 2 > 1.5f)
        {
            UIText.text = string.Empty; //当数字大于1.5时UIText文本为空，后续代码相反
        }
        else
        {
            UIText.text = "开始游戏";
        }
    }
}
