using UnityEngine;

/// <summary>
/// Opens the Boss level's exit once the boss is beaten.
/// </summary>
public class BossLevelPassTrigger : MonoBehaviour
{
    public static BossLevelPassTrigger instance;

    public GameObject levelExit;//过关出口

    void Awake()
    {
        instance = this;
    }

    public void PassBossLevel()
    {
        levelExit.SetActive(true);
    }
}
