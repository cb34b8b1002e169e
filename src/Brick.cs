using UnityEngine;

/// <summary>
/// A brick; Special ones break when a charging cow hits them.
/// </summary>
public class Brick : MonoBehaviour
{
    public enum BrickType
    {
        Normal, Special
    }

    public BrickType brickType;
}
