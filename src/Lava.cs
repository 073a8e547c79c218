/*
 * Starts the player's death animation when a Player-tagged collider enters this trigger;
 * Death_Animation ignores repeat hits during a death.
 */
using UnityEngine;

namespace MainGame
{
    public class Lava : MonoBehaviour
    {
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                collision.gameObject.GetComponent<PlayerAnimationManager>().Death_Animation();
            }
        }
    }
}
