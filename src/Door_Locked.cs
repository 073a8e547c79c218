/*
 * A locked door trigger that uses up carried keys. On a player contact while it is closed, it
 * opens if the inventory holds at least keyNumber keys, hiding and removing that many from the
 * front of the list. Otherwise it plays the locked sound. Once it is open, each later player entry
 * invokes the configured event and plays the door sound.
 */
using UnityEngine;
using UnityEngine.Events;

namespace MainGame
{
    public class Door_Locked : MonoBehaviour
    {
        [Header("Door?")]
        [SerializeField]
        bool isOpen;

        [SerializeField]
        int keyNumber;

        [Header("Event")]
        public UnityEvent unityEvent;


        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !isOpen)
            {
                // Count > keyNumber - 1 means at least keyNumber keys: with keyNumber 2 and two
                // keys carried, 2 > 1 passes and both front keys are taken.
                if (collision.GetComponent<PlayerInventory>().Keys.Count > keyNumber - 1)
                {
                    isOpen = true;
                    for (int a = 0; a < keyNumber; a++)
                    {
                        collision.GetComponent<PlayerInventory>().Keys[0].gameObject.SetActive(false);
                        collision.GetComponent<PlayerInventory>().Keys.RemoveAt(0);
                    }
                    AudioManager.instance.PlaySFX(AudioManager.instance.key_Use);
                }
                else
                {
                    Debug.Log("Il faut " + keyNumber + " clé pour ouvrir cette porte !");
                    AudioManager.instance.PlaySFX(AudioManager.instance.door_Lock);
                }
            }
            else if (collision.CompareTag("Player"))
            {
                // Runs for the player once the door is open.
                unityEvent.Invoke();
                AudioManager.instance.PlaySFX(AudioManager.instance.door);
            }
        }
        public void UseKey()
        {

        }
    }
}
