using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coins and keeps the coin multiplier of this run.
/// </summary>
public class CoinsManager : MonoBehaviour
{
    public static CoinsManager instance;

    public int coins_Multiple = 1;//钱币倍数
    public Text coinsText;

    void Awake()
    {
        instance = this;
    }

    public void showCoinsText()
    {
        coinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }
}
