/*
 * Runs a walking boss that paces back and forth and is beaten by four stomps. OnTriggerEnter2D
 * sorts each player contact into a stomp, which calls Danger, or a hit on the player. Danger
 * either starts a timed speed boost with a spawner coroutine that drops miniBoss objects under
 * miniBosses, or calls Kill. Update counts the boost down and stops the spawner. Kill freezes the
 * body, kills every spawned mini boss and, when isNeedPassLevel is set, reports the level as
 * passed through BossLevelPassTrigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Egg_Boss : MonoBehaviour {

    #region 生成无敌
    private bool isRendering = false;
    private float lastTime = 0.0f;
    private float curtTime = 0.0f;
    #endregion

    [HideInInspector]
    public int HP = 4;
    [HideInInspector]
    public float walkSpeed = 3;
    private float startSpeed = 3;
    private float addedWalkSpeed = 5;
    public GameObject smokeEffect;

    public float thisDieReboundForce;

    private bool isDying = false;

    GameObject player;


    private Rigidbody2D m_rigidbody2d;
    private Animator m_animator;
    private CreativeSpore.SmartColliders.SmartRectCollider2D m_smartRectCollider2d;


    /// <summary>
    /// Seconds of boost left. Danger adds 2.1 to it on each hit, and Update counts it down only
    /// while isAddSpeed is set.
    /// </summary>
    private float AddSpeedTime;

    private bool isAddSpeed = false;

    public GameObject miniBoss;
    /// <summary>
    /// Parent of the spawned mini bosses. Kill calls Egg_MiniBoss.Kill on each child, so every
    /// child needs that component.
    /// </summary>
    public Transform miniBosses;




    //通关判断（是否要打败场上所有熊孩子才能开门）
    public bool isNeedPassLevel = true;



    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_animator = GetComponent<Animator>();
        m_smartRectCollider2d = GetComponent<CreativeSpore.SmartColliders.SmartRectCollider2D>();
    }


    void Start () {
        m_animator.SetTrigger("Walk");
        player = GameObject.FindGameObjectWithTag("Player");
        // Turns to face the player. A positive x scale means facing right, because Update moves
        // along the sign of the scale.
        if (player.transform.position.x - transform.position.x > 0) {
            transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        } else {
            transform.localScale = new Vector3(-Mathf.Abs(transform.localScale.x), transform.localScale.y, transform.localScale.z);
        }
        //防止程序刚开始运行时，熊孩子掉在地上
        Invoke("SetFreezePosition", 1f);
    }

    private void SetFreezePosition()
    {
        // From here on only horizontal motion is left, so the boss keeps the height it has reached
        // after the first second.
        m_rigidbody2d.constraints = RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
    }

    void Update () {
        isRendering = curtTime == lastTime ? false : true;
        lastTime = curtTime;

        if (!isDying) {
            // A contact on the skin's right rays means something blocks the way ahead, so the
            // scale is negated to turn around.
            if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            // Local Translate is not affected by scale, so the sign of the x scale is multiplied
            // in to walk left when the boss is flipped.
            transform.Translate(Vector3.right * walkSpeed * Time.deltaTime * Mathf.Sign(transform.localScale.x));

            if (isAddSpeed) {
                AddSpeedTime -= Time.deltaTime;
                // When the boost runs out, speed returns to startSpeed and StopAllCoroutines halts
                // the spawners. Example: one hit gives 2.1 s, so spawns at 0.6, 1.2 and 1.8 s
                // yield three mini bosses.
                if (AddSpeedTime <= 0) {
                    walkSpeed = startSpeed;
                    isAddSpeed = false;
                    StopAllCoroutines();
                }
            }
        } else {
            // While dying, any running spawner is stopped every frame, so no mini boss appears
            // after Kill.
            StopAllCoroutines();
        }
	}

    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);
            // Above cos 45° ≈ 0.707 the player is within 45° of straight overhead and counts as a
            // stomp. A player level with the boss gives 0 and is hurt instead.
            if (dot > Mathf.Cos(45 * Mathf.Deg2Rad)) {
                // Vertical velocity is cleared first so that the bounce is the same whether the
                // player was falling fast or slowly.
                coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * thisDieReboundForce, ForceMode2D.Impulse);
                Danger();
            } else {
                if (!coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isStealth) {
                    coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().Danger();
                }
            }
        }
    }

    IEnumerator CreateMiniBoss() {
        while (true) {
            yield return new WaitForSeconds(0.6f);
            GameObject obj = Instantiate(miniBoss, transform.position, Quaternion.identity);
            obj.transform.parent = miniBosses;
        }
    }
    
    void Danger() {
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        HP--;
        if (HP <= 0) {
            Kill();
        } else {
            isAddSpeed = true;
            walkSpeed = addedWalkSpeed;
            // Adds rather than sets, so a hit during a boost lengthens it. Each hit also starts
            // another spawner, and all of them run until the boost ends.
            AddSpeedTime += 2.1f;
            StartCoroutine(CreateMiniBoss());
        }
    }

    void Kill() {
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        isDying = true;
        m_animator.SetTrigger("Die");
        // Gravity, velocity and colliders are shut off so the body stays put and can't be touched
        // during the death animation.
        m_rigidbody2d.gravityScale = 0;
        Collider2D[] colls = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colls.Length; i++)
        {
            colls[i].enabled = false;
        }
        m_rigidbody2d.velocity = Vector2.zero;
        m_smartRectCollider2d.enabled = false;


        foreach (Transform item in miniBosses) {
            item.GetComponent<Egg_MiniBoss>().Kill();
        }

        // The smoke appears at 0.6 s, before the object is destroyed at 1 s. Each smoke object
        // removes itself 2 s later.
        Invoke("playDieEffect", 0.6f);

        #region 判断是否开门
        if (isNeedPassLevel)
        {
            BossLevelPassTrigger.instance.PassBossLevel();
        }
        #endregion

        Destroy(gameObject, 1f);
    }
    private void playDieEffect() {
        GameObject smoking = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(smoking, 2f);
    }




    #region 生成无敌
    private void OnWillRenderObject()
    {
    }
    #endregion
}
