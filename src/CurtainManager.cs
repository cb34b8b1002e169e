using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Added while the player is moved to the next place: a black curtain on its own canvas covers the
/// screen and the level's UI, and both go once the move is over.
/// </summary>
public class CurtainManager : MonoBehaviour
{
    const float coverTime = 1.5f;//遮挡时间，玩家在 1 秒时被传送

    void Awake()
    {
        GameObject curtain = new GameObject("Curtain");
        Canvas canvas = curtain.AddComponent<Canvas>();
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
        canvas.sortingOrder = 1;//盖在关卡界面之上
        curtain.AddComponent<Image>().color = new Color(0f, 0f, 0f, 1f);
        Destroy(curtain, coverTime);
        Destroy(this, coverTime);
    }
}
