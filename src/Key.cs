/*
 * A pickup that, once the player touches it, adds itself to the player's key list, plays the take
 * sound and then trails the player with SmoothDamp each frame.
 */
using UnityEngine;

namespace MainGame
{
    public class Key : MonoBehaviour
    {
        [Header("Id")]
        [SerializeField]
        int id;

        [Header("Following")]
        public bool canFollow;
        [SerializeField]
        Transform target;
        [SerializeField]
        float followTime;
        [SerializeField]
        float maxSpeed;
        [SerializeField]
        Vector3 velocity;
        [SerializeField]
        float offsetDistance;

        private void Update()
        {
            if (canFollow)
            {
                FollowTarget();
            }
        }

        /// <summary>
        /// The canFollow check makes pickup happen once, so the key is never added to the list
        /// twice.
        /// </summary>
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !canFollow)
            {
                target = collision.transform;
                canFollow = true;
                collision.GetComponent<PlayerInventory>().Keys.Add(this);
                AudioManager.instance.PlaySFX(AudioManager.instance.key_Take);
            }
        }

        private void FollowTarget()
        {
            Vector3 targetPos = new Vector3(target.position.x, target.position.y, transform.position.z);
            float distance = Vector3.Distance(transform.position, targetPos);

            // Movement stops inside offsetDistance, so the key hovers near the player instead of
            // sitting on it; its own z is kept so that only x and y follow.
            if (distance >= offsetDistance)
            {
                transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, followTime, maxSpeed);
            }
        }
    }
}
