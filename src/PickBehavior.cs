/*
 * Same contact rule as the other hazards: a Player-tagged collider entering the trigger starts
 * that object's death animation.
 */
using UnityEngine;

namespace MainGame
{
    public class PickBehavior : MonoBehaviour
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
