using UnityEngine;

/// <summary>
/// The axes the player can throw in this run.
/// </summary>
public class BulletManager : MonoBehaviour
{
    public static BulletManager instance;

    public int bulletNum;//可扔出的斧头数量

    void Awake()
    {
        instance = this;
    }

    public void GetBullet()
    {
        bulletNum = PlayerPrefs.GetInt("MaxBulletNum", 0);
    }

    public void SetBulletZero()
    {
        bulletNum = 0;
    }
}
