/*
 * Stays still until any trigger collider enters it, then drifts left at two units per second with
 * no stop; colliding bodies become its children so they ride along.
 */
using UnityEngine;

public class KiteRemove : MonoBehaviour
{
    private bool isRemove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        if (isRemove)
        {
            transform.position += new Vector3(-2 * Time.deltaTime, 0, 0);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        isRemove = true;
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        collision.transform.parent = transform;
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        collision.gameObject.transform.parent = null;
    }
}
