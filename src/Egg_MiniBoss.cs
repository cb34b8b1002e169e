/*
 * Runs a small walking enemy that turns at walls and dies from one stomp, a bullet, or any touch
 * while the player is invincible. Start faces it toward the player, Update walks it, and
 * OnTriggerEnter2D decides the outcome of each contact. The public Kill, which Egg_Boss also
 * calls, freezes the body and removes it after a smoke effect.
 */
using UnityEngine;

public class Egg_MiniBoss : MonoBehaviour
{

    public GameObject smokeEffect;

    public float walkSpeed;

    public float thisDieReboundForce;


    private bool isDying = false;

    GameObject player;


    private Rigidbody2D m_rigidbody2d;
    private Animator m_animator;
    private CreativeSpore.SmartColliders.SmartRectCollider2D m_smartRectCollider2d;

    void Awake()
    {
        m_rigidbody2d = GetComponent<Rigidbody2D>();
        m_animator = GetComponent<Animator>();
        m_smartRectCollider2d = GetComponent<CreativeSpore.SmartColliders.SmartRectCollider2D>();
    }

    // Use this for initialization
    void Start()
    {
        m_animator.SetTrigger("Walk");
        player = GameObject.FindGameObjectWithTag("Player");
        // A positive x scale means facing right, because Update's movement follows the sign of the
        // scale.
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
        if (!isDying)
        {
            // A contact on the right-side rays means an obstacle ahead, so the sprite is flipped
            // to walk back.
            if (m_smartRectCollider2d.SkinRightRayContacts.Contains(true))
            {
                transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
            }
            // Local Translate ignores scale, so the sign of the x scale sets the walking
            // direction.
            transform.Translate(Vector3.right * walkSpeed * Time.deltaTime * Mathf.Sign(transform.localScale.x));
        }
    }


    void OnTriggerEnter2D(Collider2D coll) {
        if (coll.gameObject.tag == "Player") {
            // An invincible player destroys the mini boss on any contact, with no bounce.
            if (coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isInvincible) {
                Kill();
            } else {
                float dot = Vector2.Dot(transform.up, new Vector2(coll.gameObject.transform.position.x - transform.position.x, coll.gameObject.transform.position.y - transform.position.y).normalized);
                // Above cos 45° ≈ 0.707 the player is within 45° of overhead. That counts as a
                // stomp, which bounces the player and kills this enemy.
                if (dot > Mathf.Cos(45 * Mathf.Deg2Rad)) {
                    coll.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(coll.gameObject.GetComponent<Rigidbody2D>().velocity.x, 0);
                    coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * thisDieReboundForce, ForceMode2D.Impulse);
                    Kill();
                } else {
                    if (!coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().isStealth) {
                        coll.gameObject.GetComponent<CreativeSpore.SmartColliders.SmartPlatformController>().Danger();
                    }
                }
            }
        }
        // This is checked apart from the player case, and the bullet is destroyed along with the
        // enemy.
        if (coll.gameObject.tag == "Bullet")
        {
            Kill();
            Destroy(coll.gameObject);
        }
    }

    public void Kill() {
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        isDying = true;
        m_animator.SetTrigger("Die");
        // Gravity, velocity and every child collider are shut off, so the body freezes and ignores
        // further contacts. The smoke appears at 0.6 s and the object is destroyed at 1 s.
        m_rigidbody2d.gravityScale = 0;
        Collider2D[] colls = GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colls.Length; i++)
        {
            colls[i].enabled = false;
        }
        m_rigidbody2d.velocity = Vector2.zero;
        m_smartRectCollider2d.enabled = false;

        Invoke("playDieEffect", 0.6f);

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
