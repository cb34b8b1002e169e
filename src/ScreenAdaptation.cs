using UnityEngine;

/// <summary>
/// 屏幕自适应设置
/// </summary>
public class ScreenAdaptation : MonoBehaviour
{

    /// <summary>
    /// No method shown here reads or assigns this field.
    /// </summary>
    private GameObject canvas;

    // Use this for initialization

    void Awake()
    {

    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
