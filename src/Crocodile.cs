/*
 * Makes an enemy die when a bullet or an invincible player touches its trigger, and otherwise
 * calls Danger on a touching player; death plays animation and sound, stops patrolling, disables
 * colliders, spawns smoke and destroys the object.
 */
using CreativeSpore.SmartColliders;
using UnityEngine;

public class Crocodile : MonoBehaviour {
    public GameObject smokeEffect;

    private Animator m_animator;
    void Awake() {
        gameObject.tag = "Crocodile";
        m_animator = GetComponent<Animator>();
    }
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D coll) {

        if (coll.gameObject.tag == "Bullet") {

            Kill();
            Destroy(coll.gameObject);
            return;
        }
        if (coll.gameObject.tag == "Player") {
            SmartPlatformController scp = coll.gameObject.GetComponent<SmartPlatformController>();
            if (scp.isInvincible) {
                Kill();
              
            } else {
                scp.Danger();
            }

        }

    }

    private void Kill() {
        m_animator.SetTrigger ("Die"); 
        SoundManager.instance.PlayOtherSound(SoundManager.instance.otherAudio, SoundManager.instance.Enemy_BeAttacked);
        PatrolBehaviour p = GetComponent<PatrolBehaviour>();
        Destroy (p);
        // Disabling every child collider stops later contacts from calling Kill again during the
        // one-second death window.
        var cols = GetComponentsInChildren<Collider2D>();
        for (var i = 0; i < cols.Length; i++)
            cols[i].enabled = false;

        // Smoke appears at 0.55 s, before destruction at 1 s, so this Invoke still runs.
        Invoke("playEffect", 0.55f);
        Destroy(gameObject, 1f);
    }
    private void playEffect() {
        GameObject effect = Instantiate(smokeEffect, transform.position, Quaternion.identity);
        Destroy(effect, 2f);
    }

}
