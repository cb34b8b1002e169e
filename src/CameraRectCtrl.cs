/*
 * Eases a camera's bounding box toward the rectangle spanned by two marker transforms once the
 * player leaves this trigger on a chosen side. OnTriggerExit2D checks which side the player left
 * by, raises isStartChange, and starts a coroutine that lowers it again 3.5 seconds later. While
 * the flag is up, Update pulls each field of the box part of the way toward its target on every
 * frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class CameraRectCtrl : MonoBehaviour {
    public Transform startTransform;
    public Transform endTransform;
    /// <summary>
    /// Only the first true flag is tested, in the order Down, Up, Left, Right, so each zone should
    /// set one. Down fires when the player exits below this object's position, Up above it, Left to
    /// its left and Right to its right.
    /// </summary>
    public bool PlayerIsOnThisDown;
    public bool PlayerIsOnThisUp;
    public bool PlayerIsOnThisLeft;
    public bool PlayerIsOnThisRight;
    public GameObject m_Camera;
    
    bool isStartChange = false;
	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        if (isStartChange)
        {
            // A Lerp with t = deltaTime * 2 closes about 7% of the remaining gap per frame at 30
            // fps (0.033 s × 2), so the box glides toward the target without quite reaching it.
            // Width and height come out positive only when endTransform lies above and to the
            // right of startTransform.
            m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.x = Mathf.Lerp(m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.x, startTransform.position.x, Time.deltaTime * 2f);
            m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.y = Mathf.Lerp(m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.y, startTransform.position.y, Time.deltaTime * 2f);
            m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.width = Mathf.Lerp(m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.width, endTransform.position.x - startTransform.position.x, Time.deltaTime * 2f);
            m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.height = Mathf.Lerp(m_Camera.GetComponent<PixelPerfectCameraCtrl>().BoundingBox.height, endTransform.position.y - startTransform.position.y, Time.deltaTime * 2f);
        }
	}

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            if (PlayerIsOnThisDown)
            {
                if (gameObject.transform.position.y - coll.transform.position.y > 0)
                {
                    isStartChange = true;
                    StartCoroutine(setIsStartChangeFalse());
                }
            }
            else if (PlayerIsOnThisUp)
            {
                if (gameObject.transform.position.y - coll.transform.position.y < 0)
                {
                    isStartChange = true;
                    StartCoroutine(setIsStartChangeFalse());
                }
            }
            else if (PlayerIsOnThisLeft)
            {
                if (gameObject.transform.position.x - coll.transform.position.x > 0)
                {
                    isStartChange = true;
                    StartCoroutine(setIsStartChangeFalse());
                }
            }
            else if (PlayerIsOnThisRight)
            {
                if (gameObject.transform.position.x - coll.transform.position.x < 0)
                {
                    isStartChange = true;
                    StartCoroutine(setIsStartChangeFalse());
                }
            }
        }
    }

    IEnumerator setIsStartChangeFalse()
    {
        // When the flag drops, easing stops wherever the box has got to. At this rate the
        // remaining gap has shrunk to roughly e^(-2 × 3.5), about 0.1% of where it started.
        yield return new WaitForSeconds(3.5f);
        isStartChange = false;
    }
}
