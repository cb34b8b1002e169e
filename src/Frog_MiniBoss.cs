/*
 * Runs a small jumping frog that turns to face the player while grounded and hops toward them,
 * landing on the player when close enough. Update handles facing, landing and the jump timer as
 * Frog_Boss does, but without spawning, and jump works out the hop length from the player's
 * position. It dies to a stomp, a bullet or contact with an invincible player. Kill is public so
 * that Frog_Boss_Manager can end it together with the boss.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Frog_MiniBoss : MonoBehaviour
{
    public float attackDistance;
    private float Timer;
    private float frog_PlayerDistance;
    private bool isStopItween;
    private bool isDying;




    public GameObject smokeEffect;

    private Rigidbody2D m_rigidbody2d;
    private CreativeSpore.SmartColliders.SmartRectCollider2D m_smartRectCollider2d;

    [HideInInspector]
    public GameObject player;
    private Animator m_Animator;

    public float thisDieReboundForce;

    public float jumpSpeed = 5;
    public float timeInterval = 1.5f;

    [HideInInspector]
    public bool isCheckIsRender = true;

    // Use this for initialization
    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_smartRectCollider2d = GetComponent<CreativeSpore.SmartColliders.SmartRectCollider2D>();
        m_Animator = GetComponent<Animator>();
    }


    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {

        if (!isDying)
        {

            #region 逻辑
            if (m_smartRectCollider2d.SkinBottomRayContacts.Contains(true))
            {
                // Faces the player's side. When both share the same x, the current facing is kept.
                if (transform.position.x - player.transform.position.x > 0)
                {
                    transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }
                else if (transform.position.x - player.transform.position.x < 0)
                {
                    transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, 1);
                }


                // Raised 0.1 s after takeoff, so only a ground contact after that counts as the
                // landing that stops the sideways tween.
                if (isStopItween)
                {
                    Debug.Log("Frog Stop Itween!!!");
                    m_Animator.SetTrigger("Landing");
                    iTween.Stop(gameObject);
                    Timer = 0;
                    isStopItween = false;
                    isCheckIsRender = true;

                }
            }
            #endregion

            // Timer counts in the air too and landing resets it, so jumps are spaced timeInterval
            // seconds after each touchdown.
            if (Timer > timeInterval)
            {
                m_Animator.SetTrigger("Jumping");
                Timer = 0f;
            }
            else
            {
                Timer += Time.deltaTime;
            }
        }
        else
        {
            Timer = 0f;
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);
            // An invincible player kills the frog on any contact, with no bounce.
            if (coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isInvincible)
            {
                Kill();
            }
            else
            {
                // Above cos 45° ≈ 0.707 the player is within 45° of overhead, which counts as a
                // stomp.
                if (dot > Mathf.Cos(45 * Mathf.Deg2Rad))
                {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                    coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * thisDieReboundForce, ForceMode2D.Impulse);
                    Kill();
                }
                else
                {
                    if (!coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isStealth)
                    {
                        coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().Danger();
                    }
                }
            }
        }
        // Handled apart from the player case, and the bullet is removed too.
        if (coll.gameObject.tag == "Bullet")
        {
            Kill();
            Destroy(coll.gameObject);
        }
    }

    public void Kill()
    {
        isDying = true;
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        iTween.Stop(gameObject);
        m_Animator.SetTrigger("Dying");
        // With gravity off, velocity zeroed and colliders disabled, the body hangs in place until
        // it is destroyed at 1 s. The smoke appears at 0.5 s.
        m_rigidbody2d.gravityScale = 0;
        Collider2D[] colls = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colls.Length; i++)
        {
            colls[i].enabled = false;
        }
        m_smartRectCollider2d.enabled = false;
        m_rigidbody2d.velocity = Vector2.zero;



        Invoke("playDieEffect", 0.5f);

        Destroy(gameObject, 1f);
    }

    private void playDieEffect()
    {
        GameObject smoking = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smoking, 2f);
    }


    private void jump()
    {
        if (!isDying)
        {
            Hashtable hash_Jump = new Hashtable();
            float toX = 0;
            // Within attackDistance (straight-line distance), the hop covers just the horizontal
            // gap; otherwise it is capped at attackDistance. With attackDistance 3, a player 2
            // ahead and 1 above is ≈ 2.24 away, so toX = 2, while a player 5 ahead gives toX = 3.
            if (Vector2.Distance(transform.position, player.transform.position) <= attackDistance)
            {
                frog_PlayerDistance = Mathf.Abs(transform.position.x - player.transform.position.x);
                // The sign comes from facing, which Update has already turned toward the player
                // while grounded.
                toX = frog_PlayerDistance * (transform.localScale.x > 0 ? 1 : -1);
            }
            else
            {
                toX = attackDistance * (transform.localScale.x > 0 ? 1 : -1);
            }
            hash_Jump.Add("x", toX);
            hash_Jump.Add("time", 0.7f);
            hash_Jump.Add("EaseType", iTween.EaseType.linear);
            // The horizontal move is tweened over 0.7 s, while the upward impulse of jumpSpeed
            // gives the vertical arc through physics.
            iTween.MoveAdd(gameObject, hash_Jump);
            m_rigidbody2d.AddForce(transform.up * jumpSpeed, ForceMode2D.Impulse);
            isCheckIsRender = false;
            Invoke("SetIsStopItweenTrue", 0.1f);
        }
    }

    private void SetIsStopItweenTrue()
    {
        isStopItween = true;
    }

}
