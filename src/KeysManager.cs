using UnityEngine;

/// <summary>
/// The keys gathered in this run.
/// </summary>
public class KeysManager : MonoBehaviour
{
    public static KeysManager instance;

    public int keyNum;//钥匙数量

    void Awake()
    {
        instance = this;
    }

    public void RemoveKeyData()
    {
        keyNum = 0;
        GameUImanager.instance.KeysShowManager(keyNum);
    }
}
