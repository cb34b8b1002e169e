/*
 * Drives a patrolling enemy that walks, turns at ledges and walls, and charges the player when
 * both stand on roughly the same level. The AI runs only on frames after the object was drawn:
 * OnWillRenderObject stamps curtTime, and Update compares that stamp with the previous frame's
 * value. A charge is an iTween move started by Rush. Its update callback lets the charge break
 * special bricks, and its completion callback, setState, returns the cow to walking. A stomp, an
 * invincible player or a bullet calls Kill, which shuts off collision and destroys the parent
 * object a second later.
 */
using UnityEngine;
using System.Collections;
using CreativeSpore.SmartColliders;

public class Cow : MonoBehaviour {

    /// <summary>
    /// This is true only when curtTime changed since the last Update, which means a render happened
    /// in between. Both times start at 0, so the cow stays idle until it is first drawn.
    /// </summary>
    private bool isRendering = false;        //是否被渲染
    private float lastTime = 0;
    private float curtTime = 0;

    private bool isDying = false;       //是否死亡
    private bool isAttack = false;      //是否冲刺中

    public float attackDistance;  //攻击距离
    public float walkSpeed = 0.1f;              //行走速度
    private float attackTimer = 0;                      //冲刺计时器
    private float attackTimeInterval = 1f;      //冲刺间隔时间
    public float moveDistance;                   //移动距离
    /// <summary>
    /// Cleared for the length of a charge so the charge keeps its heading; setState sets it again.
    /// </summary>
    private bool isChangeDirection = true;      //是否可以改变朝向
    public float thisDieReboundForce;           //受击反弹力
    /// <summary>
    /// Raised by setAttackTimer on every charge tween update and cleared by setState, so special
    /// bricks break only while the cow is charging.
    /// </summary>
    private bool isCollisionBrick = false;

    [HideInInspector]
    public GameObject player;                   //玩家

    private Animator m_animator;
    private SmartRectCollider2D m_smartRectCollider2d;                              //碰撞器
    private Rigidbody2D m_rigidbody2d;                                              //刚体
    private float m_turnTimer = 0;                                                  //转向计时器

    public GameObject smokeEffect;
    void Awake()
    {
        m_animator = GetComponent<Animator>();
        m_smartRectCollider2d = GetComponent<SmartRectCollider2D>();
        m_rigidbody2d = GetComponent<Rigidbody2D>();
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        m_animator.SetTrigger("Walk");
    }

    void Update()
    {
        isRendering = curtTime != lastTime ? true : false;
        lastTime = curtTime;

        if (!isDying && isRendering)
        {
            #region 碰撞运动控制
            // The cooldown after a turn stops the cow from flipping back on the next frames while
            // the ledge or wall ray still reports the same contact.
            if (m_turnTimer > 0)
            {
                m_turnTimer -= Time.deltaTime;
            }

            // A side contact cuts a running charge short. setState is then called directly to
            // restore walking, turning and the attack timer.
            if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
            {
                iTween.Stop(gameObject);
                setState();
            }

            // A turn is considered only while the cow is grounded, out of cooldown and not
            // charging. Losing contact on the bottom ray at index 1, or touching something on the
            // side, mirrors localScale.x, and that also reverses the walking push below.
            if (isChangeDirection && m_smartRectCollider2d.SkinBottomRayContacts.Contains(true) && m_turnTimer <= 0)
            {
                if (!m_smartRectCollider2d.SkinBottomRayContacts[1] || (m_smartRectCollider2d.SkinRightRayContacts.Contains(true)))
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    m_turnTimer = 0.7f;
                }
            }

            if (m_animator.GetCurrentAnimatorStateInfo(0).IsName("Walk"))
            {
                // The impulse is scaled by deltaTime so the push per second stays near walkSpeed
                // at any frame rate. Its sign follows localScale.x, and it is applied only while
                // the Walk animation state is playing.
                m_rigidbody2d.AddForce(transform.localScale.x > 0 ? transform.right * walkSpeed * Time.deltaTime : -transform.right * walkSpeed * Time.deltaTime, ForceMode2D.Impulse);
            }
            #endregion

            #region 冲锋效果
            // A charge needs the player within attackDistance, grounded, and less than 0.7 units
            // away vertically. attackTimer grows only while all three hold, so the player must
            // stay in line for more than attackTimeInterval (1 s) before a charge starts.
            if (Vector2.Distance(transform.position, player.transform.position) <= attackDistance && player.GetComponent<SmartPlatformController>().IsGrounded)
            {
                if (Mathf.Abs(transform.position.y - player.transform.position.y) < 0.7f)
                {
                    attackTimer += Time.deltaTime;
                    if (isChangeDirection)
                    {
                        if (player.transform.position.x - transform.position.x > 0)
                        {
                            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                        }
                        else
                        {
                            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
                        }
                    }

                    // Locking the direction and zeroing the timer here keep a second Rush from
                    // starting until setState runs at the end of this one.
                    if (attackTimer > attackTimeInterval)
                    {
                        m_animator.SetTrigger("Aggro");
                        Rush(transform.localScale.x);
                        isChangeDirection = false;
                        attackTimer = 0;
                    }
                }
            }
            #endregion
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.tag == "Player")
        {
            //设置进入碰撞盒的方向向量
            float dot = Vector2.Dot(transform.up, new Vector2(coll.transform.position.x - transform.position.x, coll.transform.position.y - transform.position.y).normalized);

            // dot is the cosine of the angle between the cow's up axis and the direction to the
            // player. Invincibility is checked first, so an invincible player always kills. Above
            // cos(75°) ≈ 0.26 the player counts as landing on top: a player straight above gives
            // 1, and one level to the side gives 0.
            if (coll.gameObject.GetComponent<SmartPlatformController>().isInvincible)
            {
                Kill();
                return;
            }
            else if (dot > Mathf.Cos(Mathf.PI * 5 / 12))
            {
                // Vertical speed is zeroed before the upward impulse so each stomp bounces the
                // player by the same thisDieReboundForce, however fast the player was falling.
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * thisDieReboundForce, ForceMode2D.Impulse);
                Kill();
            }
            else if (!coll.gameObject.GetComponent<SmartPlatformController>().isStealth)
            {
                coll.gameObject.GetComponent<SmartPlatformController>().Danger();
            }
        }

        if (coll.tag == "Brick")
        {
            // Special bricks break only while isCollisionBrick is set, that is, while a charge
            // tween is running.
            if (coll.gameObject.GetComponent<Brick>().brickType.Equals(Brick.BrickType.Special) & isCollisionBrick)
            {
                SoundManager.instance.PlayOtherSound(SoundManager.instance.boxAudio, SoundManager.instance.BoxFracture);
                Destroy(coll.gameObject);
            }
        }

        if(coll.gameObject.tag == "Bullet")
        {
            Kill();
            Destroy(coll.gameObject);
        }
    }

    void Kill()
    {
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        isDying = true;
        iTween.Stop(gameObject);
        m_animator.SetTrigger("Die");
        m_rigidbody2d.gravityScale = 0;
        // GetComponentsInChildren also returns this object's own colliders, so nothing can hit the
        // dying cow again. Gravity and velocity are zeroed to hold it in place for the death
        // animation.
        Collider2D[] coll = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = false;
        }
        m_smartRectCollider2d.enabled = false;
        m_rigidbody2d.velocity = Vector2.zero;
        Invoke("playEffect", 0.8f);
        // The parent is destroyed rather than this object alone, so the wrapper goes too; the
        // smoke spawns at 0.8 s, before the destruction at 1 s.
        Destroy(transform.parent.gameObject, 1f);
    }

    void playEffect()
    {
        GameObject smokeEffect_ = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smokeEffect_, 2);
    }

    void Rush(float direction)
    {
        Hashtable hash = new Hashtable();
        // Moves moveDistance in the facing direction, relative to the current position, after a
        // 0.5 s wind-up and over 1.5 s with an ease-out. Both callbacks are sent by name to this
        // object.
        hash.Add("x", Mathf.Sign(direction) * moveDistance);
        hash.Add("delay", 0.5f);
        hash.Add("time", 1.5f);
        hash.Add("EaseType", iTween.EaseType.easeOutQuad);
        hash.Add("oncomplete", "setState");
        hash.Add("oncompletetarget", gameObject);
        hash.Add("onupdate", "setAttackTimer");
        hash.Add("onupdatetarget", gameObject);
        iTween.MoveAdd(gameObject, hash);
    }

    void setState()
    {
        m_animator.SetTrigger("Walk");
        isChangeDirection = true;
        attackTimer = 0;
        isCollisionBrick = false;
    }

    /// <summary>
    /// Runs on every tween update and holds attackTimer at zero, so the in-range counter in Update
    /// cannot build up during the charge.
    /// </summary>
    void setAttackTimer()
    {
        attackTimer = 0;
        isCollisionBrick = true;
    }

    void OnWillRenderObject()
    {
        // Unity calls this only on frames in which a camera renders the object; Update reads the
        // stamp to tell whether the cow is visible.
        curtTime = Time.time;
    }
}
