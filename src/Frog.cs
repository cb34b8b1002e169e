/*
 * Drives a jumping enemy. A timer in Update fires the Jumping animation trigger every timeInterval
 * seconds, and jump, when called, launches the frog with an upward impulse plus an iTween
 * horizontal move in its facing direction. While grounded it turns to face the player. The first
 * ground contact after a jump ends the leap, resets the timer and sets isCheckIsRender, which lets
 * FrogManager hide the frog again. A stomp, an invincible player or a bullet calls Kill.
 */
using UnityEngine;
using System.Collections;
using CreativeSpore.SmartColliders;

public class Frog : MonoBehaviour {

    private bool isRendering = false;           //是否被渲染
    private float lastTime = 0;
    private float curtTime = 0;

    private float Timer = 0;                                    //计时器
    public float jumpSpeed = 5;                             //跳跃速度
    public float timeInterval = 1.5f;                       //时间间隔
    public float attackDistance;                            //攻击范围
    private float frog_PlayerDistance;                      //玩家与青蛙水平距离
    [HideInInspector]
    public bool isCheckIsRender = true;                     //是否检测渲染开关
    /// <summary>
    /// Set 0.1 s after a jump starts so that the ground contact at takeoff is not taken for the
    /// landing.
    /// </summary>
    private bool isStopItween = false;                      //是否关闭移动的Itween

    private bool isDying = false;                           //标记死亡

    public GameObject smokeEffect;

    private Rigidbody2D m_rigidbody2d;                      //刚体
    private SmartRectCollider2D m_smartRectCollider2d;      //智能碰撞器
    [HideInInspector]
    public GameObject player;                               //玩家
    private Animator m_Animator;                            //动画
    /// <summary>
    /// 受击反弹力
    /// </summary>
    public float thisDieReboundForce;

    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_smartRectCollider2d = GetComponent<SmartRectCollider2D>();
        m_Animator = GetComponent<Animator>();
    }

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        isRendering = curtTime != lastTime ? true : false;
        lastTime = curtTime;

        if (!isDying)
        {
            #region 地形判断
            // A side contact halts the horizontal tween; the upward impulse still plays out.
            if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
            {
                iTween.Stop(gameObject);
            }

            // Facing updates only while grounded, so the frog keeps its direction in the air; when
            // the x positions are equal, facing is left as it was.
            if (m_smartRectCollider2d.SkinBottomRayContacts.Contains(true))
            {
                if (transform.position.x - player.transform.position.x > 0)
                {
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                else if (transform.position.x - player.transform.position.x < 0)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                // On landing, any leftover tween is stopped and the jump timer starts again from
                // zero, so the next jump comes timeInterval after touchdown.
                if (isStopItween)
                {
                    m_Animator.SetTrigger("Landing");
                    iTween.Stop(gameObject);
                    Timer = 0;
                    isStopItween = false;
                    isCheckIsRender = true;
                }
            }
            #endregion

            #region 跳跃
            // The timer only fires the animation trigger; jump does the actual movement.
            if (Timer > timeInterval)
            {
                m_Animator.SetTrigger("Jumping");
                Timer = 0;
            }
            else
            {
                Timer += Time.deltaTime;
            }
            #endregion
        }
        else
        {
            Timer = 0;
        }
    }

    void OnSmartTriggerStay2D(SmartContactPoint smartContactPoint)
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // dot is the cosine of the angle between the frog's up axis and the direction to the
            // player; invincibility is checked before it.
            float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);

            if (coll.gameObject.GetComponent<SmartPlatformController>().isInvincible)
            {
                Kill();
                return;
            }
            else if (dot > Mathf.Cos(Mathf.PI / 4))
            {
                // Above cos(45°) ≈ 0.71 the player counts as landing on top. Vertical speed is
                // cleared before the bounce impulse so every stomp rebounds the player to the same
                // height.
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

    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }

    void Kill()
    {
        isDying = true;
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        iTween.Stop(gameObject);
        m_Animator.SetTrigger("Dying");
        m_rigidbody2d.gravityScale = 0;
        // This includes the frog's own colliders, so it cannot be hit again while dying; gravity
        // and velocity are zeroed to hold it in place.
        Collider2D[] coll = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < coll.Length; i++)
        {
            coll[i].enabled = false;
        }
        m_smartRectCollider2d.enabled = false;
        m_rigidbody2d.velocity = Vector2.zero;
        Invoke("playDieEffect", 0.5f);
        // Destroys the parent wrapper after 1 s; the smoke appears at 0.5 s.
        Destroy(transform.parent.gameObject, 1f);
    }

    void playDieEffect()
    {
        GameObject smokeEffect_ = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smokeEffect_, 2);
    }

    void jump()
    {
        if (!isDying)
        {
            Hashtable hash = new Hashtable();
            float frog_Move = 0;
            // Within attackDistance the leap covers the horizontal gap to the player; otherwise it
            // covers a full attackDistance. With attackDistance 4, a player 3 units away and 2 to
            // the side gives a 2-unit leap, and a player 6 units away gives 4. The sign follows
            // the facing.
            if (Vector2.Distance(transform.position, player.transform.position) <= attackDistance)
            {
                frog_PlayerDistance = Mathf.Abs(transform.position.x - player.transform.position.x);
                frog_Move = frog_PlayerDistance * (transform.localScale.x > 0 ? 1 : -1);
            }
            else
            {
                frog_Move = attackDistance * (transform.localScale.x > 0 ? 1 : -1);
            }

            hash.Add("x", frog_Move);
            hash.Add("time", 0.7f);
            hash.Add("EaseType", iTween.EaseType.linear);
            iTween.MoveAdd(gameObject, hash);
            // The upward impulse and the 0.7 s linear tween run together, which gives the leap its
            // arc.
            m_rigidbody2d.AddForce(transform.up * jumpSpeed, ForceMode2D.Impulse);
            isCheckIsRender = false;
            // Delaying isStopItween lets the frog leave the ground before any landing is detected.
            Invoke("SetIsStopItweenTrue", 0.1f);
        }
    }

    void SetIsStopItweenTrue()
    {
        isStopItween = true;
    }
}
