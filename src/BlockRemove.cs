/*
 * Moves this platform down and up between world heights -1 and 3 at one unit per second, and
 * parents colliding bodies so they ride along.
 */
using UnityEngine;

public class BlockRemove : MonoBehaviour
{
    private bool isRemove;
    private float moveSpeed =1;
    void FixedUpdate()
    {
        if (!isRemove)
        {
            transform.Translate(Vector3.up * -moveSpeed * Time.deltaTime);
            if (transform.position.y < -1)
            {
                
                isRemove = true;
            }
        }
        // Not an else, so on the step the flag turns true the object moves straight back up.
        if (isRemove)
        {
            transform.Translate(Vector3.up * moveSpeed * Time.deltaTime);
            if (transform.position.y > 3)
            {
                isRemove = false;
            }
        }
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
