/*
 * Wraps an enemy held as its first child. On every frame the wrapper moves to the child's world
 * position and resets the child to local zero, so the wrapper follows wherever the child goes. The
 * child is kept active only on frames after the wrapper itself was drawn.
 */
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    private bool isRendering;               //是否被渲染
    private float lastTime = 0;
    private float curtTime = 0;

    private GameObject child;
    [HideInInspector]
    public bool isAddForce = false;

    void Awake()
    {
        child = transform.GetChild(0).gameObject;
        child.SetActive(true);
    }

    void Start()
    {

    }

    void Update()
    {
        if (GameManager.Instance.isEnemyControlHide)
        {
            gameObject.SetActive(false);
        }

        //判断是否被渲染
        isRendering = curtTime != lastTime ? true : false;
        lastTime = curtTime;

        // The order matters: copying the position first keeps the child where it is in the world.
        // For example, a wrapper at x 10 with its child at local x 2 becomes a wrapper at x 12
        // with its child at local 0.
        transform.position = new Vector3(child.transform.position.x, child.transform.position.y, child.transform.position.z);
        child.transform.localPosition = new Vector3(0, 0, 0);
        if (isRendering)
        {
            child.SetActive(true);
        }
        else
        {
            // A deactivated child stops all of its own Update logic until the wrapper is drawn
            // again.
            child.SetActive(false);
        }
    }

    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
}
