using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the revive mushrooms (lives) from the level's start and adds them.
/// </summary>
public class ReviveMushroomManager : MonoBehaviour
{
    public static ReviveMushroomManager instance;

    public Text reviveMushroomText;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        reviveMushroomText.text = PlayerPrefs.GetInt("ReviveMushroom", 0).ToString();
    }

    public void AddReviveMushroom()
    {
        PlayerPrefs.SetInt("ReviveMushroom", PlayerPrefs.GetInt("ReviveMushroom", 0) + 1);
        reviveMushroomText.text = PlayerPrefs.GetInt("ReviveMushroom", 0).ToString();
    }
}
