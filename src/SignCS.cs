/*
 * Shows a sign panel while the player is inside its trigger, and a hint arrow otherwise. Entering
 * opens the panel and hides the arrow. Staying inside reopens the panel if it was closed, and
 * leaving reverses both. Writes go through the IsOpen property, which plays the open or close
 * sound.
 */
using UnityEngine;

namespace MainGame
{
    public class SignCS : MonoBehaviour
    {
        [SerializeField] bool isOpen;
        /// <summary>
        /// Each assignment plays a sound, even when the value does not change.
        /// </summary>
        private bool IsOpen
        {
            get => isOpen;
            set
            {
                isOpen = value;

                if (isOpen)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.Sign_Open);
                }
                else
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.Sign_Close);
                }
            }
        }

        public GameObject showSign, arrow;

        /// <summary>
        /// Hides the panel and shows the arrow whatever the serialized isOpen value is.
        /// </summary>
        void Start()
        {
            showSign.SetActive(false);
            arrow.SetActive(true);
        }
        private void OnTriggerStay2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !isOpen)
            {
                arrow.SetActive(false);
                IsOpen = true;
                showSign.SetActive(true);
            }
        }

        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player"))
            {
                arrow.SetActive(false);
                IsOpen = true;
                showSign.SetActive(true);
            }
        }
        private void OnTriggerExit2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && IsOpen)
            {
                // The arrow shows again once the player leaves.
                arrow.SetActive(true);
                IsOpen = false;
                showSign.SetActive(false);
            }
        }
    }
}
