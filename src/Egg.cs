/*
 * Drives a simple walking enemy that sets off toward the player's side, walks straight by moving
 * its transform, and turns around whenever its side rays touch something. Like the other enemies,
 * it moves only on frames after it was drawn, comparing curtTime, stamped in OnWillRenderObject,
 * with the previous frame's value. A stomp from above, an invincible player or a bullet calls
 * Kill, which shuts off collision and destroys the parent object a second later.
 */
using UnityEngine;
using CreativeSpore.SmartColliders;

public class Egg : MonoBehaviour {

    private float lastTime = 0;
    private float curtTime = 0;

    /// <summary>
    /// Update overwrites this before reading it, so the starting value has no effect. On the first
    /// frame both times are 0, and the egg stays still until it is drawn.
    /// </summary>
    private bool isRendering = true;

    public GameObject smokeEffect;

    #region 正常移动
    public float walkSpeed;                                                       //移动速度
    #endregion
    public float thisDieReboundForce;

    private bool isDying = false;                                                          //是否死亡
    private GameObject player;                                                             //玩家
    private Rigidbody2D m_rigidbody2d;                                                     //刚体
    private Animator m_animator;                                                           //动画组件
    private SmartRectCollider2D m_smartRectCollider2d;                              //碰撞器

    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_animator = GetComponent<Animator>();
        m_smartRectCollider2d = GetComponent<SmartRectCollider2D>();
    }

    // Use this for initialization
    void Start()
    {
        m_animator.SetTrigger("Walk");
        player = GameObject.FindGameObjectWithTag("Player");
        // Facing is chosen once here, from which side the player is on; after that, only wall
        // contacts change it.
        if (player.transform.position.x - transform.position.x > 0)
        {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        else
        {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
    }

    // Update is called once per frame
    void Update()
    {
        isRendering = curtTime != lastTime ? true : false;
        lastTime = curtTime;

        if (!isDying && isRendering)
        {

            #region 碰撞运动控制
            // Flipping localScale.x reverses the sign used in the move below, so one contact sends
            // the egg back the way it came.
            if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
                // Translate moves the transform directly, not through the rigidbody, at walkSpeed
                // units per second in the facing direction.
                transform.Translate(Vector3.right * walkSpeed * Time.deltaTime * Mathf.Sign(transform.localScale.x));
            #endregion

        }
        else
        {

        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // An invincible player kills the egg before the angle test, so no stomp bounce is
            // given in that case.
            if (coll.gameObject.GetComponent<SmartPlatformController>().isInvincible)
            {
                Kill();
                return;
            }

            float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);
            // cos(45°) ≈ 0.71, so the player must be within 45° of straight above. That is a
            // narrower stomp cone than the cow's 75°.
            if (dot > Mathf.Cos(Mathf.PI / 4))
            {
                // Vertical speed is cleared first so the rebound height does not depend on how
                // fast the player was falling.
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * thisDieReboundForce, ForceMode2D.Impulse);
                Kill();
            }
            else if (!coll.gameObject.GetComponent<SmartPlatformController>().isStealth)
            {
                coll.gameObject.GetComponent<SmartPlatformController>().Danger();
            }
        }

        if (coll.gameObject.tag == "Bullet")
        {
            Kill();
            Destroy(coll.gameObject);
        }
    }

    public void Kill()
    {
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        isDying = true;
        m_animator.SetTrigger("Die");
        m_rigidbody2d.gravityScale = 0;
        // This includes the egg's own colliders, so once it is dying it cannot be stomped or shot
        // again.
        Collider2D[] coll = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = false;
        }
        m_rigidbody2d.velocity = Vector2.zero;
        m_smartRectCollider2d.enabled = false;
        Invoke("playDieEffect", 0.6f);
        // Destroys the parent wrapper; the smoke effect spawns at 0.6 s, before that.
        Destroy(transform.parent.gameObject, 1f);
    }

    void playDieEffect()
    {
        GameObject smokeEffect_ = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smokeEffect_, 2);
    }

    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
}
