/*
 * Moves this object left and right between world x 20 and 23 at one unit per second, turning at
 * each end, and parents colliding bodies so they ride with it until contact ends.
 */
using UnityEngine;

public class level7xcq: MonoBehaviour
{
    private bool isRemove;
    private float moveSpeed = 1;
    void FixedUpdate()
    {
        if (!isRemove)
        {
            transform.Translate(Vector3.right * -moveSpeed * Time.deltaTime);
            if (transform.position.x < 20)
            {

                isRemove = true;
            }
        }
        if (isRemove)
        {
            transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
            if (transform.position.x > 23)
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
