/*
 * Teleports the player to PlayerTransform when they enter this trigger, with no walk-in. Entry
 * turns off the player's collision, simulation and movement, sets Idle and adds a CurtainManager.
 * SetPos runs one second later, teleporting and applying the parallax settings, and ResetSth
 * restores control waitTime after that. m_Player carries the player between these delayed calls.
 */
using UnityEngine;
using System.Collections;
using CreativeSpore.SmartColliders;
using Com.LuisPedroFonseca.ProCamera2D;

public class TransferNextPos : MonoBehaviour
{
    public Transform PlayerTransform;
    GameObject m_Player;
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
    public float Xcoefficient = 1f;
    public Color BgColor = new Color(0, 0, 0, 0);
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Any collider tagged Player starts the sequence and overwrites m_Player.
    /// </summary>
    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            m_Player = coll.gameObject;
            m_Player.GetComponent<SmartPlatformCollider>().EnableCollision2D = false;
            m_Player.GetComponent<Rigidbody2D>().simulated = false;
            m_Player.GetComponent<SmartPlatformController>().isMove = false;
            m_Player.GetComponent<SmartPlatformController>().SetNextState(SmartPlatformController.eState.Idle);
            this.gameObject.AddComponent<CurtainManager>();
            Invoke("SetPos", 1f);
           


        }


    }
    void SetPos()
    {
        m_Player.GetComponent<SmartPlatformCollider>().TeleportTo(PlayerTransform.position);
        StartCoroutine(SetSmartCollider());
        SetProCamera2dParallaxRootPosition();
        Invoke("ResetSth", waitTime);

    }
    /// <summary>
    /// Restores collision, simulation and movement; nothing else is reset here.
    /// </summary>
    void ResetSth()
    {
        m_Player.GetComponent<SmartPlatformCollider>().EnableCollision2D = true;
        m_Player.GetComponent<Rigidbody2D>().simulated = true;
        m_Player.GetComponent<SmartPlatformController>().isMove = true;
    }
    /// <summary>
    /// Only waits 0.1 s and logs; it changes no state.
    /// </summary>
    IEnumerator SetSmartCollider()
    {
        yield return new WaitForSeconds(0.1f);
        Debug.Log("><><><><><><><><><><><><><><><><><><><");
    }


    /// <summary>
    /// Exits if the main camera has no ProCamera2DParallax. Otherwise child cameras take the main
    /// orthographic size and the root moves to getRootPos. A layer whose mask exactly equals one
    /// field gets that field's speed, or BgColor for sky; unmatched layers are left alone.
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
    /// Places the root half a view right and up from targetRootTransform. Orthographic size 4,
    /// aspect 2 and Xcoefficient 1.5 give height 8, width 24 and an offset of (12, 4). Without a
    /// target the root is the origin.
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
