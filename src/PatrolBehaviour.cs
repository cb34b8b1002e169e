using UnityEngine;

/// <summary>
/// Walks its object back and forth over distance, turning round at each end; stops while disabled.
/// </summary>
public class PatrolBehaviour : MonoBehaviour
{
    public float speed = 1f;
    public float distance = 3f;
    float startX;

    void Start()
    {
        startX = transform.position.x;
    }

    void Update()
    {
        transform.Translate(Vector3.right * speed * Time.deltaTime * Mathf.Sign(transform.localScale.x));
        float offset = transform.position.x - startX;
        if ((offset >= distance && transform.localScale.x > 0) || (offset <= 0 && transform.localScale.x < 0))
        {
            transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        }
    }
}
