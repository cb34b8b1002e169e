/*
 * Passes stomps on a tail part to the Worm_Boss on its parent and bounces the player off.
 */
using UnityEngine;

public class TailCollider : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            float dot = Vector2.Dot(transform.up, new Vector2(coll.transform.position.x - transform.position.x, coll.transform.position.y - transform.position.y).normalized);
            // cos 80° ≈ 0.17 accepts a player within 80° of the tail's up axis, a much wider cone
            // than the 45° stomps elsewhere. The parent must have Worm_Boss.
            if (dot > Mathf.Cos(80 * Mathf.Deg2Rad))
            {
                Debug.Log("TailCollider OnTriggerEnter!!!");
                transform.parent.GetComponent<Worm_Boss>().Danger();
                coll.gameObject.GetComponent<Rigidbody2D>().AddForce(transform.up * 50f, ForceMode2D.Impulse);
            }
        }
    }
}
