// Stand-in for the CreativeSpore SmartColliders player-controller asset (a plain stand-in): the
// player's state flags that the scripts set and read, its hurt and restart steps, teleporting,
// and the skin ray contacts that the host, as the physics engine, fills in.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CreativeSpore.SmartColliders
{
    public class SmartPlatformController : MonoBehaviour
    {
        public enum eState
        {
            Idle,
            Walking
        }

        public bool isInvincible;
        public bool isStealth;
        public bool IsGrounded;
        public float horizontalCoefficient;
        public bool isMove = true;
        public bool isUpdate;
        public bool m_jumpReleased;
        public bool isShoot;

        public void SetNextState(eState state)
        {
        }

        /// <summary>The player is hurt and turns stealthy, so the next contact spares it.</summary>
        public void Danger()
        {
            Debug.Log("Player hurt");
            isStealth = true;
        }

        /// <summary>Brings the player back under control after the delay.</summary>
        public IEnumerator RestartGame(float delay)
        {
            yield return new WaitForSeconds(delay);
            isMove = true;
        }
    }

    public class SmartPlatformCollider : MonoBehaviour
    {
        public bool EnableCollision2D = true;

        public void TeleportTo(Vector3 position) { transform.position = position; }
    }

    public class SmartRectCollider2D : MonoBehaviour
    {
        public List<bool> SkinRightRayContacts = new List<bool>();
        public List<bool> SkinBottomRayContacts = new List<bool>();
    }

    public class SmartContactPoint
    {
        public Vector3 normal;
    }

    /// <summary>A contact, raised by the host as the physics engine.</summary>
    public class SmartCollision2D
    {
        public GameObject gameObject;
        public SmartContactPoint[] contacts;
    }
}
