/*
 * Drives the player's Animator, sprite facing and related sounds from the state that
 * PlayerControlScript exposes. Each frame, Update feeds the walk, fall and vertical-speed
 * parameters, and ends any taunt and pauses its theme as soon as the rigidbody moves. The other
 * animation methods are public hooks that other scripts call to cross-fade into named states.
 * Death_Animation runs the respawn sequence as a coroutine. It freezes control and plays the death
 * sounds, moves the player to the current spawn point behind a black screen, resets the spirits,
 * then gives control back in steps.
 */
using MainGame;
using System.Collections;
using UnityEngine;

namespace MainGame
{
    public class PlayerAnimationManager : MonoBehaviour
    {
        public static PlayerAnimationManager Instance;

        [SerializeField]
        public Transform playerTransform;
        public PlayerControlScript playerCS;
        public PlayerSpawnManager spawnManager;
        public GameObject blackScreen;
        public BoxCollider2D boxCol;
        public SpiritManager collectibleManager;
        public Animator animator;
        public SpriteRenderer sprite;
        private int spriteLR;
        /// <summary>
        /// Sorting order captured in Start, so the death sequence can restore it after raising it
        /// to 100.
        /// </summary>
        private int spriteStartLR;
        /// <summary>
        /// Cross-fade time in seconds, used only by Idle_Animation.
        /// </summary>
        [Range(0, 120)] public float duration;
        [SerializeField] private bool facingRight = true;
        /// <summary>
        /// _oneTimeFalling and _oneTimeTurn latch, so the air and turn cross-fades fire once per
        /// fall or per walk rather than every frame.
        /// </summary>
        public bool isWalking, _oneTimeFalling, _oneTimeTurn;
        public bool isDying, isTaunting;

        public bool _pause_orin_Theme;

        public bool canTurn = true;

        Coroutine runDelay;


        private void Awake()
        {
        }
        void Start()
        {
            // Found by object name, so a GameObject named GameManager with a SpiritManager must
            // exist when Start runs.
            collectibleManager = GameObject.Find("GameManager").GetComponent<SpiritManager>();
            spriteStartLR = sprite.sortingOrder;
        }

        void Update()
        {
            Walk_Animation(playerCS.moveInput.x);
            Fall_Animation();
            // Any nonzero velocity, even a slight drift, ends a taunt and pauses the theme.
            if (playerCS.rb.velocity != Vector2.zero)
            {
                isTaunting = false;
                _pause_orin_Theme = true;
                animator.SetBool("isTaunting", isTaunting);
                AudioManager.instance.musicSource_Orin_Theme.Pause();
            }
            Jump_Alt_Animation();
        }

        public void Death_Animation()
        {
            // isDying blocks a second hazard from restarting the sequence. The coroutine runs
            // synchronously up to its first yield, so the flag is already set when StartCoroutine
            // returns.
            if (isDying) { return; }

            print("NyaWuah...");
            StartCoroutine(StopMusic());

            IEnumerator StopMusic()
            {
                isDying = true;
                animator.SetBool("isDying", isDying);
                playerCS.rb.velocity = Vector2.zero;
                playerCS.canJump = false;
                playerCS.canDash = false;
                playerCS.canMove = false;
                // Disabling the component, as well as clearing its flags, stops Unity from calling
                // its update methods for the whole sequence.
                playerCS.enabled = false;
                AudioManager.instance.PlaySFX(AudioManager.instance.death);
                AudioManager.instance.PlaySFX(AudioManager.instance.death_meow);
                StartCoroutine(AudioManager.instance.OnDeathPitch());
                // Making the collider a trigger and raising the sort order stops it colliding with
                // the level and draws it on top during the die animation.
                boxCol.isTrigger = true;
                sprite.sortingOrder = 100;
                animator.CrossFadeInFixedTime("AN_Player_Die_V2", 0);
                // Timeline in scaled seconds: 0.75 of death animation, then 0.5 behind the black
                // screen while the player moves to the spawn point and the spirits reset, then
                // 0.15 more before control returns, 1.4 in total.
                yield return new WaitForSeconds(0.75f);
                blackScreen.SetActive(true);

                boxCol.isTrigger = false;
                sprite.sortingOrder = spriteStartLR;
                transform.position = spawnManager.actualSpawnPoint.position;
                // Sends spirits that were picked up but not yet collected back to where they were
                // first touched, and makes them stop following.
                collectibleManager.ResetPosAllCollectible();
                yield return new WaitForSeconds(0.5f);
                blackScreen.SetActive(false);
                isDying = false;
                animator.SetBool("isDying", isDying);
                yield return new WaitForSeconds(0.15f);
                playerCS.canJump = true;
                playerCS.canDash = true;
                playerCS.canMove = true;
                playerCS.enabled = true;
            }
        }

        public void Idle_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Playe_Idle", duration);
        }

        public void Walk_Animation(float movementX)
        {
            // While the player is on a wall, walking input changes neither the facing nor the walk
            // and idle flags.
            if (playerCS.isWall)
            {
                return;
            }

            // This test reads moveInput.x from the control script directly; movementX is used
            // below only to choose the direction.
            if (playerCS.moveInput.x != 0)
            {
                isWalking = true;
                animator.SetBool("Walking", isWalking);
                animator.SetBool("Idling", false);

                if (movementX < 0)
                {
                    // Scale x comes from PlayerXDirection rather than from movementX; the turn
                    // cross-fade fires only when the facing actually changes.
                    playerTransform.localScale = new Vector3(playerCS.PlayerXDirection(), 1f, 1f);
                    if (facingRight == true)
                    {
                        WalkTurning_Animation();
                    }

                    facingRight = false;
                }
                if (movementX > 0)
                {
                    playerTransform.localScale = new Vector3(playerCS.PlayerXDirection(), 1f, 1f);
                    if (facingRight == false)
                    {
                        WalkTurning_Animation();
                    }

                    facingRight = true;
                }
            }
            else
            {
                isWalking = false;
                animator.SetBool("Walking", isWalking);
                animator.SetBool("Idling", true);
                // Standing still re-arms the turn animation for the next walk.
                _oneTimeTurn = false;
            }
        }

        public void Wall_Sprite()
        {
            animator.CrossFadeInFixedTime("AN_Player_OnWall", 0f);
        }
        public void WallJump_Animation()
        {
            if (playerCS.isRight)
            {
                animator.CrossFadeInFixedTime("AN_Player_WallJump", 0f);
            }
            else
            {
                animator.CrossFadeInFixedTime("AN_Player_WallJump", 0f);
            }
        }
        public void Run_Animation(Vector2 movementX)
        {
            // Only the latest drop below full deflection may end the run.
            if (runDelay != null)
            {
                StopCoroutine(runDelay);
            }
            // Input at full deflection (x at 1 or -1, or beyond) keeps running; a partial value
            // such as 0.7 schedules Runing to clear after one second.
            if (movementX.x >= 1f || movementX.x <= -1)
            {
                animator.SetBool("Runing", true);

                // Turning fires only when moving left while still marked as facing right;
                // Walk_Animation updates facingRight, not this method.
                if (movementX.x < 0f && facingRight != false)
                {
                    animator.SetTrigger("Turning");
                }

            }
            else
            {
                runDelay = StartCoroutine(WaitABit(1f));

                IEnumerator WaitABit(float t)
                {
                    Debug.Log("waitabit coroutine");
                    yield return new WaitForSeconds(t);
                    animator.SetBool("Runing", false);
                }
            }
        }
        public void Dash_Animation(Vector2 movementX)
        {
            // The trigger needs both an active dash and nonzero horizontal input, so a purely
            // vertical dash never sets it.
            if (playerCS.isDashing && movementX.x != 0)
            {
                animator.SetTrigger("DashingTrigger");
            }
        }
        public void Taunt_Animation()
        {

            // CameraManager reads this flag to zoom in, and Victory reads it to avoid restarting
            // the taunt every frame.
            isTaunting = true;
            animator.SetBool("isTaunting", isTaunting);
            animator.CrossFadeInFixedTime("AN_Player_Taunt", 0f);
            if (!AudioManager.instance.musicSource_Orin_Theme.isPlaying)
            {
                AudioManager.instance.musicSource_Orin_Theme.Play();
            }
            else
            {
                AudioManager.instance.musicSource_Orin_Theme.UnPause();
            }

        }

        public void JumpStart_Animation()
        {
            // A jump started during a dash keeps the dash animation instead of cross-fading to the
            // jump start.
            if (playerCS.isDashing)
            {
                return;
            }
            animator.CrossFadeInFixedTime("AN_Player_JumpStart", 0);
        }

        public void Jump_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Jumping", 0);
        }

        public void Jump_Alt_Animation()
        {
            // Update calls this every frame, so ascend always tracks the current vertical speed.
            animator.SetFloat("ascend", playerCS.rb.velocity.y);
        }

        public void Landing_Animation_High()
        {
            animator.CrossFadeInFixedTime("AN_Player_Landing", 0);
            AudioManager.instance.PlaySFX(AudioManager.instance.landing_High);
        }
        public void Landing_Animation_Low()
        {
            animator.CrossFadeInFixedTime("AN_Player_Landing_Alt", 0);
            AudioManager.instance.PlaySFX(AudioManager.instance.landing_Low);
        }

        public void Dash_Animation()
        {
            animator.CrossFadeInFixedTime("Dash_Player_V1", 0);
        }

        public void Crouch_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Crouch", 0);
        }
        public void Cat_Morph_Animation()
        {
            animator.CrossFadeInFixedTime("AN_Player_Cat_Morph", 0);
        }

        public void Fall_Animation()
        {
            // Cross-fades to the air state once when a fall starts, and re-arms only after the
            // control script reports that the fall has ended.
            if (playerCS.isFalling && !_oneTimeFalling)
            {
                _oneTimeFalling = true;
                animator.CrossFadeInFixedTime("AN_Player_Air", 0);


            }
            else if (!playerCS.isFalling && _oneTimeFalling)
            {
                _oneTimeFalling = false;
            }

            // Down-fall is set for straight-down input or for an input angle of exactly 135 or
            // -135, compared with exact equality.
            if (playerCS.moveInput == Vector2.down || playerCS.InputAngle() == -135 || playerCS.InputAngle() == 135)
            {
                animator.SetBool("isDownFall", true);
            }
            else
            {
                animator.SetBool("isDownFall", false);
            }
        }

        void WalkTurning_Animation()
        {
            // No turn animation while crouching or dashing, and _oneTimeTurn stays unset, so a
            // later turn can still play it.
            if (playerCS.isCrouching || playerCS.isDashing)
            {
                return;
            }

            if (isWalking && !_oneTimeTurn)
            {
                _oneTimeTurn = true;
                animator.CrossFadeInFixedTime("AN_Player_Walk_Turn", 0);
            }
        }

        /// <summary>
        /// Converts a frame count to seconds at 60 frames per second: 30 frames gives 1 / 60 × 30 =
        /// 0.5.
        /// </summary>
        public float Frame(float nbFrame)
        {
            float frame = 1;
            float fpsFrame = 60;
            nbFrame = frame / fpsFrame * nbFrame;

            return nbFrame;
        }

    }
}
