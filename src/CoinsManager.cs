using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the coins from the level's start and keeps the coin multiplier of this run.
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

    void Start()
    {
        showCoinsText();
    }

    public void showCoinsText()
    {
        coinsText.text = PlayerPrefs.GetInt("Coins", 0).ToString();
    }
}
