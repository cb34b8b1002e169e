/*
 * Swings this object between world x 15 and 18 at one unit per second, driven from FixedUpdate
 * through Remove, and parents any colliding body so it rides along until contact ends.
 */
using UnityEngine;

public class level5xcq : MonoBehaviour
{
    private bool isRemove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private float moveSpeed = 1;
    void FixedUpdate()
    {
        Remove();
    }
    void Remove()
    {
        if (!isRemove)
        {
            transform.Translate(Vector3.right * -moveSpeed * Time.deltaTime);
            if (transform.position.x <15)
            {

                isRemove = true;
            }
        }
        // Not an else, so on the step the flag turns true the object also moves back.
        if (isRemove)
        {
            transform.Translate(Vector3.right * moveSpeed * Time.deltaTime);
            if (transform.position.x > 18)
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
