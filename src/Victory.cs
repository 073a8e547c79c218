/*
 * Shows the victory canvas when the player enters this trigger. While the player stands inside
 * with no movement input, it starts the taunt and pauses the 8-bit music.
 */
using UnityEngine;

namespace MainGame
{
    public class Victory : MonoBehaviour
    {
        [SerializeField]
        GameObject victory_Canva;
        [SerializeField]
        bool _isIn;

        void Start()
        {
            victory_Canva.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !_isIn)
            {
                victory_Canva.SetActive(true);
            }
        }

        private void OnTriggerStay2D(Collider2D collision)
        {
            // The components are looked up before the tag check, for any collider staying in the
            // trigger, but only the player's are used.
            PlayerAnimationManager playerAnimationManager = collision.gameObject.GetComponent<PlayerAnimationManager>();
            PlayerControlScript playerControlScript = collision.gameObject.GetComponent<PlayerControlScript>();
            if (collision.CompareTag("Player") && playerControlScript.moveInput == Vector2.zero)
            {
                if (!playerAnimationManager.isTaunting)
                {
                    playerAnimationManager.Taunt_Animation();
                    AudioManager.instance.musicSource_LODH_8Bit.Pause();
                }
            }
        }
    }
}
