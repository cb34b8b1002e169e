using UnityEngine;

/// <summary>
/// The level's time left, counting down one a second until stopped.
/// </summary>
public class GameTimer : MonoBehaviour
{
    public static GameTimer instance;

    public int Timer;//剩余时间（秒）
    float second;
    bool isCountDown = true;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        if (isCountDown && Timer > 0)
        {
            second += Time.deltaTime;
            if (second >= 1f)
            {
                second -= 1f;
                Timer--;
            }
        }
    }

    public void StopCountDown()
    {
        isCountDown = false;
    }
}
