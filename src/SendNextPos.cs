/*
 * Carries the player through a passage to playerTrans when they push into this object. The chain
 * runs OnSmartCollisionStay2D, then Walk, whose iTween move calls GoNewPos on completion, then
 * SetPos one second later and ResetSth after waitTime. From the trigger until ResetSth, the
 * player's collision, rigidbody simulation and movement are off. isAddScirpt blocks a second
 * trigger until SetSmartCollider sets it again 0.1 s after the teleport. SetPos also moves the
 * parallax root and layer settings to suit the new area.
 */
using UnityEngine;
using System.Collections;
using CreativeSpore.SmartColliders;
using Com.LuisPedroFonseca.ProCamera2D;

public class SendNextPos : MonoBehaviour {
    public Transform playerTrans;
    [HideInInspector]
    public GameObject player;
    bool isGoNewPos;
    bool isAddScirpt = true;
    public Transform targetRootTransform;

    public float Bg0_Speed;
    public float Bg2_Speed;
    public float Bg3_Speed;
    public float Bg4_Speed;
    public LayerMask BackGround_SkyLayer;
    public LayerMask BackGround_0Layer;
    public LayerMask BackGround_2Layer;
    public LayerMask BackGround_3Layer;
    public LayerMask BackGround_4Layer;
    public float waitTime = 1.5f;
    /// <summary>
    /// Scale target for the big form in Walk; only its x, 0.5, is used, for both axes.
    /// </summary>
    private Vector3 vOne = new Vector3(0.5f, 0.5f, 1f);
    private Vector3 targetScale = new Vector3(1f, 1f, 1f);

    public bool isHorizontal = true;
    public float Xcoefficient = 1f;
    public Color BgColor = new Color(0, 0, 0, 0);
    // Use this for initialization
    void Start () {
     
    }
    
    // Update is called once per frame
    void Update () {
    }

    void OnSmartCollisionStay2D(SmartCollision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            player = collision.gameObject;
           
            // Vertical passages fire on any player contact. Horizontal ones need the player
            // grounded, a first contact normal with y exactly 0 and |x| above 0.5, and horizontal
            // input above 0.5. A normal of (-1, 0) with coefficient 0.8 passes; (-0.7, 0.7) fails
            // on y.
            if (!isHorizontal || (player.GetComponent<SmartPlatformController>().IsGrounded && Mathf.Abs(collision.contacts[0].normal.y) == 0 &&
                (Mathf.Abs(collision.contacts[0].normal.x) > 0.5f && Mathf.Abs(player.GetComponent<SmartPlatformController>().horizontalCoefficient) > 0.5f)))
            {
                if (isAddScirpt)
                {
                    // Collision and simulation are switched off so the tween moves the player
                    // without physics interfering.
                    player.GetComponent<SmartPlatformCollider>().EnableCollision2D = false;
                    player.GetComponent<Rigidbody2D>().simulated = false;
                    player.GetComponent<SmartPlatformController>().isMove = false;

                    Walk(player);
                    player.GetComponent<SmartPlatformController>().isUpdate = true;
                    player.GetComponent<SmartPlatformController>().SetNextState(SmartPlatformController.eState.Walking);

                    isAddScirpt = false;
                    // Replaces every camera target with the player found by tag.
                    Camera.main.GetComponent<ProCamera2D>().RemoveAllCameraTargets(0);
                    Camera.main.GetComponent<ProCamera2D>().AddCameraTarget(GameObject.FindGameObjectWithTag("Player").transform, 1f, 1f, 0f, default(Vector2));
                    GameManager.Instance.isOutCameraDie = false;
       
                }


            }
           
        }

    }

    /// <summary>
    /// Called by iTween's oncomplete on this object. It adds a CurtainManager, sets isUpdate false
    /// and schedules the teleport one second later.
    /// </summary>
    void GoNewPos()
    {
        this.gameObject.AddComponent<CurtainManager>();
        player.GetComponent<SmartPlatformController>().isUpdate = false;
        Invoke("SetPos", 1f);
        
        

    }
    void SetPos()
    {
        player.GetComponent<SmartPlatformCollider>().TeleportTo(playerTrans.position);
        StartCoroutine(SetSmartCollider());
        SetProCamera2dParallaxRootPosition();
        Invoke("ResetSth", waitTime);
     
    }
    /// <summary>
    /// Restores collision, simulation and movement, and marks the jump as released.
    /// </summary>
    void ResetSth()
    {
        player.GetComponent<SmartPlatformCollider>().EnableCollision2D = true;
        player.GetComponent<Rigidbody2D>().simulated = true;
        player.GetComponent<SmartPlatformController>().isMove = true;
        player.GetComponent<SmartPlatformController>().m_jumpReleased = true;
        

    }
    /// <summary>
    /// Runs 0.1 s after the teleport and sets scale to (1, 1, 1), which undoes the shrink from Walk
    /// and leaves x positive. It then re-arms the trigger.
    /// </summary>
    IEnumerator SetSmartCollider()
    {
        yield return new WaitForSeconds(0.1f);
        player.transform.localScale = targetScale;
      
        isAddScirpt = true;
    }

    /// <summary>
    /// Any active child tagged Player_Big shrinks the player to 0.5 over 1 s, keeping the sign of
    /// the x scale for facing. The player then moves by a relative offset over 1.5 s. Horizontally
    /// that offset is sign × collider width × 2.5 with 0.2 up, so a width of 0.8 facing left gives
    /// -2.0. Vertically it is width × 3.5 up.
    /// </summary>
    void Walk(GameObject obj)
    {
        if (obj.transform.GetChild(0) != null)
        {
            foreach (Transform child in obj.transform)
            {
                if (child.gameObject.activeInHierarchy && child.gameObject.tag == "Player_Big")
                {
                    Hashtable hashtable = new Hashtable();
                    hashtable.Add("x", vOne.x * Mathf.Sign( obj.transform.localScale.x));
                    hashtable.Add("y", vOne.x);
                    hashtable.Add("time", 1f);
                    iTween.ScaleTo(obj, hashtable);
                }
            }
        }
       
        Hashtable hashtable1 = new Hashtable();
        if (isHorizontal)
        {
            hashtable1.Add("x", Mathf.Sign(obj.transform.localScale.x) * obj.GetComponent<BoxCollider2D>().bounds.size.x * 2.5f);
            hashtable1.Add("y", 0.2f);
        }
        else
        {
            hashtable1.Add("y", obj.GetComponent<BoxCollider2D>().bounds.size.x * 3.5f);

        }
        hashtable1.Add("time", 1.5f);
        hashtable1.Add("easetype", iTween.EaseType.linear);
        hashtable1.Add("oncomplete", "GoNewPos");
        hashtable1.Add("oncompletetarget", this.gameObject);
        iTween.MoveAdd(obj, hashtable1);

    }


    /// <summary>
    /// Returns unless the main camera has a ProCamera2DParallax. Child cameras copy the main
    /// orthographic size and the root moves to getRootPos. A layer whose mask equals one field gets
    /// that field's speed, or BgColor for the sky layer; other layers keep their settings.
    /// </summary>
    void SetProCamera2dParallaxRootPosition()
    {


        ProCamera2DParallax proCamera2DParallax = Camera.main.GetComponent<ProCamera2DParallax>();
        

        if (proCamera2DParallax == null)
            return;



        Camera[] cameras = Camera.main.GetComponentsInChildren<Camera>();

        for (int i = 0; i < cameras.Length; i++)
        {
            cameras[i].orthographicSize = Camera.main.orthographicSize;
        }
        

        proCamera2DParallax.RootPosition = getRootPos();
        for (int i = 0; i < proCamera2DParallax.ParallaxLayers.Count; i++)
        {
           
            if (proCamera2DParallax.ParallaxLayers[i].LayerMask.Equals(BackGround_SkyLayer))
            {
                proCamera2DParallax.ParallaxLayers[i].ParallaxCamera.backgroundColor = this.BgColor;
            }
            else if (proCamera2DParallax.ParallaxLayers[i].LayerMask.Equals(BackGround_2Layer))
            {

                proCamera2DParallax.ParallaxLayers[i].Speed = Bg2_Speed;
            }
            else if (proCamera2DParallax.ParallaxLayers[i].LayerMask.Equals(BackGround_3Layer))
            {
                proCamera2DParallax.ParallaxLayers[i].Speed = Bg3_Speed;
            }
            else if (proCamera2DParallax.ParallaxLayers[i].LayerMask.Equals(BackGround_4Layer))
            {
                proCamera2DParallax.ParallaxLayers[i].Speed = Bg4_Speed;
            }
            else if (proCamera2DParallax.ParallaxLayers[i].LayerMask.Equals(BackGround_0Layer))
            {
                proCamera2DParallax.ParallaxLayers[i].Speed = Bg0_Speed;

            }

        }

    }
    /// <summary>
    /// Height is twice the orthographic size and width is height × aspect × Xcoefficient; the root
    /// is targetRootTransform offset by half of each. Size 5, aspect 1.6 and coefficient 1 give
    /// height 10, width 16 and an offset of (8, 5). With no target the root is zero.
    /// </summary>
    Vector3 getRootPos()
    {
        float height = Camera.main.orthographicSize * 2.0f;
        float width = height * Camera.main.aspect * Xcoefficient;


        if (targetRootTransform == null)
        {
            return Vector3.zero;
        }
        else
        {
            return new Vector3(targetRootTransform.position.x + width * 0.5f, targetRootTransform.position.y + height * 0.5f, 0);

        }
    }

}
