using UnityEngine;

/// <summary>
/// Keeps the camera's view inside BoundingBox (x, y the lower-left corner), after ProCamera2D has
/// moved the camera.
/// </summary>
[DefaultExecutionOrder(100)]
public class PixelPerfectCameraCtrl : MonoBehaviour
{
    public Rect BoundingBox;

    void LateUpdate()
    {
        Camera m_camera = GetComponent<Camera>();
        float halfHeight = m_camera.orthographicSize;
        float halfWidth = halfHeight * m_camera.aspect;
        float x = Mathf.Clamp(transform.position.x, BoundingBox.x + halfWidth, BoundingBox.x + BoundingBox.width - halfWidth);
        float y = Mathf.Clamp(transform.position.y, BoundingBox.y + halfHeight, BoundingBox.y + BoundingBox.height - halfHeight);
        transform.position = new Vector3(x, y, transform.position.z);
    }
}
