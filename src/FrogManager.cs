/*
 * Wraps a frog held as its first child. On every frame it moves itself to the child's world
 * position and zeroes the child's local position. The child is active when the wrapper was drawn
 * since the previous frame or while the frog is mid-jump (isCheckIsRender false), and inactive
 * otherwise.
 */
using UnityEngine;

public class FrogManager : MonoBehaviour {

    private bool isRendering;               //是否被渲染
    private float lastTime = 0;
    private float curtTime = 0;

    private GameObject child;

	void Awake () {
        
	}

    void Start()
    {
        // The child is looked up in Start, which Unity runs before this object's first Update, so
        // Update always has it.
        child = transform.GetChild(0).gameObject;
    }
	
	void Update () {
        if (GameManager.Instance.isEnemyControlHide)
        {
            // After deactivation this Update no longer runs, so the frog stays hidden until it is
            // reactivated elsewhere.
            gameObject.SetActive(false);
        }

        //判断是否被渲染
        isRendering = curtTime != lastTime ? true : false;
        lastTime = curtTime;

        transform.position = new Vector3(child.transform.position.x, child.transform.position.y, child.transform.position.z);
        child.transform.localPosition = new Vector3(0, 0, 0);

        if (isRendering)
        {
            child.SetActive(true);
        }
        else if (!child.GetComponent<Frog>().isCheckIsRender)
        {
            // Keeps an airborne frog running off screen so it can finish the leap and detect its
            // landing.
            child.SetActive(true);
        }
        else
        {
            child.SetActive(false);
        }
	}

    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
}
