/*
 * Hides the whole crocodile when GameManager's isEnemyControlHide is set. While the player is
 * inside this trigger it pauses the patrol on the first child, and it resumes the patrol when the
 * player leaves.
 */
using UnityEngine;

public class CrocodileManager : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {
        if (GameManager.Instance.isEnemyControlHide)
        {
            // Once the object is inactive its Update stops running, so it stays hidden until
            // something else reactivates it.
            gameObject.SetActive(false);
        }
    }

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.tag == "Player")
        {
            // Kill destroys the crocodile's patrol up to a second before the crocodile itself.
            if (transform.childCount > 0 && transform.GetChild(0).GetComponent<PatrolBehaviour>() != null)
            {
                // Both handlers first check for a first child carrying a PatrolBehaviour, so
                // nothing fails after that child is gone.
                transform.GetChild(0).GetComponent<PatrolBehaviour>().enabled = false;
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        // Re-enabling on exit undoes the pause set on entry.
        if (coll.gameObject.tag == "Player")
        {
            if (transform.childCount > 0 && transform.GetChild(0).GetComponent<PatrolBehaviour>() != null)
            {
                transform.GetChild(0).GetComponent<PatrolBehaviour>().enabled = true;
            }
        }
    }
}
