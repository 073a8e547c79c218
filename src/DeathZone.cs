/*
 * Kills the player on contact by starting its death animation when a Player-tagged collider enters
 * the trigger.
 */
using UnityEngine;

namespace MainGame
{
    public class DeathZone : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                collision.GetComponent<PlayerAnimationManager>().Death_Animation();
            }
        }
    }
}
