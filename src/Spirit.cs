/*
 * A collectible spirit that follows the player after first contact. It is collected once the
 * player has stayed grounded nearby for long enough. On pickup it registers with the SpiritManager
 * found on GameManager, which may point it at the previous spirit so that several form a chain.
 * While the player is grounded, groundPlayerTime counts down from groundTimer. When the timer
 * reaches zero within offsetDistance, FollowTarget asks the manager to collect the oldest spirit.
 */
using UnityEngine;

namespace MainGame
{
    public class Spirit : MonoBehaviour
    {
        public SpiritManager spiritManager;
        public float offsetDistance;
        public Transform target;
        public float groundTimer;
        public float groundPlayerTime;


        public float followTime;
        public float maxSpeed;
        public Vector3 velocity;

        public bool canFollow;

        PlayerControlScript playerCS;

        public bool canCollect;
        void Start()
        {

            spiritManager = GameObject.Find("GameManager").GetComponent<SpiritManager>();
            target = GameObject.Find("Player").transform;
            playerCS = GameObject.Find("Player").GetComponent<PlayerControlScript>();
            groundPlayerTime = groundTimer;
        }

        void Update()
        {


            // In Update the countdown runs only for a spirit whose target is the player itself;
            // spirits chained behind others count down only in FollowTarget.
            if (playerCS.isGround && target == GameObject.Find("Player").transform && canFollow)
            {
                groundPlayerTime -= Time.deltaTime;
            }

            if (canFollow)
            {
                FollowTarget();
            }
        }
        private void OnTriggerEnter2D(Collider2D collision)
        {
            if (collision.CompareTag("Player") && !canFollow)
            {
                canFollow = true;
                spiritManager.AddCollectible(this.gameObject, transform.position);
                AudioManager.instance.PlaySFX(AudioManager.instance.recoltable_Trigger);
            }
        }

        /// <summary>
        /// Leaving any trigger contact resets the countdown, whatever the other collider is.
        /// </summary>
        private void OnTriggerExit2D(Collider2D collision)
        {
            groundPlayerTime = groundTimer;
        }
        private void FollowTarget()
        {
            Vector3 targetPos = new Vector3(target.position.x, target.position.y, transform.position.z);
            float distance = Vector3.Distance(transform.position, targetPos);

            if (distance >= offsetDistance && !canCollect)
            {
                transform.position = Vector3.SmoothDamp(transform.position, targetPos, ref velocity, followTime, maxSpeed);
            }

            // Any frame with the player off the ground restarts the countdown, so collection needs
            // an unbroken grounded stretch of groundTimer seconds.
            if (playerCS.isGround && canFollow)
            {
                if (groundPlayerTime <= 0 && distance < offsetDistance)
                {
                    spiritManager.Collect();
                    return;
                }
            }
            else groundPlayerTime = groundTimer;
        }
    }
}
