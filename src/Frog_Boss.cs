/*
 * Drives a jumping boss that hops the way it faces at fixed intervals and has Frog_Boss_Manager
 * drop a mini frog at each landing. Update waits for ground contact after a jump to end the iTween
 * sideways move and request the spawn. It also raises the Jumping animation trigger every
 * timeInterval seconds, while jump performs the actual hop. Three stomps kill it, and Kill hands
 * off to the manager to kill the mini frogs and report the level. In the scene named World5-4 it
 * acts only while a camera renders it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Frog_Boss : MonoBehaviour {

    #region 生成无敌
    private bool isRendering = false;
    private float lastTime = 0.0f;
    private float curtTime = 0.0f;
    #endregion


    public float attackDistance;
    private float Timer;
    /// <summary>
    /// The first two stomps make it jump at once, and the third calls Kill.
    /// </summary>
    private int HP = 3;
    public float jumpSpeed = 5;
    public float timeInterval = 1.5f;
    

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


    [HideInInspector]
    public bool isCheckIsRender = true;

    // Use this for initialization
    void Awake () {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_smartRectCollider2d = GetComponent<CreativeSpore.SmartColliders.SmartRectCollider2D>();
        m_Animator = GetComponent<Animator>();
    }


    void Start () {
        player = GameObject.FindGameObjectWithTag("Player");
    }

	void Update () {

        #region 历史遗留问题
        // OnWillRenderObject sets curtTime whenever a camera draws the frog, so a value unchanged
        // since the last frame means it was not rendered.
        isRendering = curtTime == lastTime ? false : true;
        lastTime = curtTime;

        // Outside that one scene the visibility check is ignored and the frog always acts.
        if (!SceneManager.GetActiveScene().name.Equals("World5-4"))
        {
            isRendering = true;
        }
        #endregion

        if (isRendering)
        {
            if (!isDying)
            {

                #region 逻辑
                // This is checked only while grounded, so both flipping at walls and landing wait
                // for ground contact.
                if (m_smartRectCollider2d.SkinBottomRayContacts.Contains(true))
                {
                    if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
                    {
                        transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, 1);
                    }

                    // isStopItween is raised 0.1 s after takeoff, so the frames in which the frog
                    // still touches the ground while leaving are not taken for a landing.
                    if (isStopItween)
                    {
                        Debug.Log("Frog Stop Itween!!!");
                        m_Animator.SetTrigger("Landing");
                        // Ends the sideways MoveAdd at touchdown even if its 0.7 s has not run
                        // out, so the frog stops where it lands.
                        iTween.Stop(gameObject);
                        Timer = 0;
                        isStopItween = false;
                        isCheckIsRender = true;

                        Frog_Boss_Manager.instance.MiniBossSpawn(transform.position);
                    }
                }
                #endregion

                // Timer keeps counting in the air and landing resets it, so the next trigger comes
                // timeInterval seconds after touchdown. With 1.5, it fires on the first frame the
                // timer passes 1.5.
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
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);
            if (dot > Mathf.Cos(45 * Mathf.Deg2Rad))
            {
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                // The impulse (−sign of facing, 1.73) points about 60° above horizontal, away from
                // the way the frog faces. Its length is about 2 × thisDieReboundForce, since √(1 +
                // 1.73²) ≈ 2.
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(1 * - Mathf.Sign(transform.localScale.x), 1.73f) * thisDieReboundForce, ForceMode2D.Impulse);
                Danger();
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
    private void Danger()
    {
        HP--;
        if (HP <= 0)
        {
            Kill();
        }
        else
        {
            // A hit it survives makes it jump again and restarts the interval.
            m_Animator.SetTrigger("Jumping");
            Timer = 0f;
        }
    }
    private void Kill() {
        isDying = true;
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        iTween.Stop(gameObject);
        m_Animator.SetTrigger("Dying");
        m_rigidbody2d.gravityScale = 0;
        Collider2D[] colls = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colls.Length; i++)
        {
            colls[i].enabled = false;
        }
        m_smartRectCollider2d.enabled = false;
        m_rigidbody2d.velocity = Vector2.zero;

        // Kills every mini frog and, if the manager's isNeedPassLevel is set, reports the level as
        // passed.
        Frog_Boss_Manager.instance.KillAllFrog_Boss();



        Invoke("playDieEffect", 0.5f);

        Destroy(gameObject, 1f);
    }

    private void playDieEffect() {
        GameObject smoking = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smoking, 2f);
    }


    private void jump()
    {
        if (!isDying) {
            Hashtable hash_Jump = new Hashtable();
            float toX = 0;
            // The hop length is always attackDistance, signed by facing. With attackDistance 3, a
            // flipped frog moves −3 along x.
            toX = attackDistance * (transform.localScale.x > 0 ? 1 : -1);
            hash_Jump.Add("x", toX);
            hash_Jump.Add("time", 0.7f);
            hash_Jump.Add("EaseType", iTween.EaseType.linear);
            // The horizontal move is tweened over 0.7 s, while the upward impulse gives the
            // vertical arc under physics.
            iTween.MoveAdd(gameObject, hash_Jump);
            m_rigidbody2d.AddForce(transform.up * jumpSpeed, ForceMode2D.Impulse);
            // Cleared for the jump and set again on landing.
            isCheckIsRender = false;
            Invoke("SetIsStopItweenTrue", 0.1f);
        }
    }

    private void SetIsStopItweenTrue() {
        isStopItween = true;
    }

    #region 生成无敌
    private void OnWillRenderObject()
    {
        curtTime = Time.time;
    }
    #endregion
}
