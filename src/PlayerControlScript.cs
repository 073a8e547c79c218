/*
 * Moves the player each frame from the raw input. Update reads the axes, tells
 * PlayerAnimationManager when they change, and runs Checks for ground, wall, falling, crouch and
 * landing. After that, one of four things happens: a running dash continues, a jump or wall jump
 * or dash starts, the wall-jump push is held, or the horizontal velocity is set from the input.
 * Dash sets gravity scale to 0 and restores the value saved in Awake, so a Rigidbody2D and a
 * PlayerAnimationManager must be on this object when Awake runs. Jump and dash sounds go through
 * AudioManager.instance.
 */
using UnityEngine;

namespace MainGame
{
    /// <summary>
    /// Reads the input and moves the player: walk, jump, wall jump, dash and crouch, with the
    /// ground and wall checks and the animations and sounds they start.
    /// </summary>
    public class PlayerControlScript : MonoBehaviour
    {
        public Rigidbody2D rb;
        public Vector2 moveInput;
        public bool canMove = true, canJump = true, canDash = true;
        public bool isGround, isFalling, isWall, isRight = true, isDashing, isCrouching;

        [Header("Movement")]
        [SerializeField] float speed = 1f;
        [SerializeField] float jumpForce = 2.2f;
        [SerializeField] Vector2 wallJumpForce = new Vector2(1.2f, 2f);
        [SerializeField] float wallJumpTime = 0.2f;
        [SerializeField] float dashSpeed = 3f;
        /// <summary>
        /// At dashSpeed 3, a dash covers about 3 * 0.15 = 0.45 units, nearly three blocks.
        /// </summary>
        [SerializeField] float dashTime = 0.15f;
        // Falling faster than this plays the high landing.
        [SerializeField] float highLandingSpeed = 2.5f;

        [Header("Checks")]
        [SerializeField] LayerMask groundLayer;
        /// <summary>
        /// The ground check point is 0.08 below the centre, at the bottom of a 0.16-tall player,
        /// and this radius reaches 0.02 beyond it.
        /// </summary>
        [SerializeField] float checkRadius = 0.02f;
        [SerializeField] Vector2 groundCheckOffset = new Vector2(0f, -0.08f);
        /// <summary>
        /// The wall check is measured from the centre on the facing side. With a 0.06 half width,
        /// it reaches 0.01 past the edge, plus the radius.
        /// </summary>
        [SerializeField] float wallCheckDistance = 0.07f;

        PlayerAnimationManager animationCS;
        float gravityScale, fallSpeed, dashTimer, wallJumpTimer;

        void Awake()
        {
            rb = GetComponent<Rigidbody2D>();
            animationCS = GetComponent<PlayerAnimationManager>();
            // This is saved so the end of a dash can restore gravity after Dash sets it to 0.
            gravityScale = rb.gravityScale;
        }

        void Update()
        {
            Vector2 input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));
            // The animation is told only when the input changes, not on every frame.
            if (input != moveInput)
            {
                moveInput = input;
                animationCS.Run_Animation(moveInput);
            }
            // With no horizontal input, the player keeps facing the last direction.
            if (moveInput.x != 0)
            {
                isRight = moveInput.x > 0;
            }
            Checks();

            if (isDashing)
            {
                // While the timer is above 0, Update returns early. That skips jump input, dash
                // input and the walk velocity, so the dash velocity carries on unchanged.
                dashTimer -= Time.deltaTime;
                if (dashTimer > 0)
                {
                    return;
                }
                isDashing = false;
                rb.gravityScale = gravityScale;
            }

            // Jump wins over dash when both are pressed in the same frame. A wall only counts in
            // the air, because isWall is false whenever the player is grounded.
            if (Input.GetButtonDown("Jump") && canJump && (isGround || isWall))
            {
                Jump();
            }
            else if (Input.GetButtonDown("Dash") && canDash)
            {
                Dash();
                // Returning here keeps the walk line below from overwriting the dash velocity on
                // this frame.
                return;
            }

            // A wall jump keeps its push for a moment before the input steers again.
            if (wallJumpTimer > 0)
            {
                // For 0.2 seconds the input cannot steer, so the push away from the wall is not
                // cancelled at once.
                wallJumpTimer -= Time.deltaTime;
                return;
            }
            // The vertical velocity is kept as it is. Crouching or canMove being false zeroes the
            // horizontal speed.
            rb.velocity = new Vector2(canMove && !isCrouching ? moveInput.x * speed : 0f, rb.velocity.y);
        }

        void Checks()
        {
            // The previous values let the animations fire only on the frame a state begins.
            bool wasGround = isGround, wasWall = isWall, wasCrouching = isCrouching;
            Vector2 position = transform.position;
            isGround = Physics2D.OverlapCircle(position + groundCheckOffset, checkRadius, groundLayer);
            // Only the facing side is probed, so a wall behind the player is not detected.
            isWall = !isGround && Physics2D.OverlapCircle(position + new Vector2(wallCheckDistance * PlayerXDirection(), 0f), checkRadius, groundLayer);
            isFalling = !isGround && rb.velocity.y < 0;
            isCrouching = isGround && moveInput.y < 0;

            if (isFalling)
            {
                // fallSpeed holds the greatest downward speed reached while airborne. It is
                // cleared on every grounded frame.
                fallSpeed = Mathf.Max(fallSpeed, -rb.velocity.y);
            }
            // A landing animation plays only on the first grounded frame, and only if the player
            // actually fell at some point. With gravity scale 1, a drop of about 2.5² / (2 * 9.81)
            // = 0.32 units, two blocks, reaches highLandingSpeed.
            if (isGround && !wasGround && fallSpeed > 0)
            {
                if (fallSpeed >= highLandingSpeed)
                {
                    animationCS.Landing_Animation_High();
                }
                else
                {
                    animationCS.Landing_Animation_Low();
                }
            }
            if (isGround)
            {
                fallSpeed = 0;
            }
            if (isCrouching && !wasCrouching)
            {
                animationCS.Crouch_Animation();
            }
            if (isWall && !wasWall)
            {
                animationCS.Wall_Sprite();
            }
        }

        void Jump()
        {
            if (isGround)
            {
                rb.velocity = new Vector2(rb.velocity.x, jumpForce);
                animationCS.JumpStart_Animation();
            }
            else
            {
                // Away from the wall and up.
                rb.velocity = new Vector2(-PlayerXDirection() * wallJumpForce.x, wallJumpForce.y);
                // Facing right into a wall gives an x velocity of -1 * 1.2 = -1.2.
                wallJumpTimer = wallJumpTime;
                animationCS.WallJump_Animation();
            }
            AudioManager.instance.PlaySFX(AudioManager.instance.jump);
        }

        void Dash()
        {
            // Diagonal input is normalized, so (1, 1) dashes at (0.71, 0.71) * 3. With no input,
            // the dash goes in the facing direction.
            Vector2 direction = moveInput != Vector2.zero ? moveInput.normalized : new Vector2(PlayerXDirection(), 0f);
            isDashing = true;
            dashTimer = dashTime;
            rb.gravityScale = 0;
            rb.velocity = direction * dashSpeed;
            animationCS.Dash_Animation(moveInput);
            AudioManager.instance.PlaySFX(AudioManager.instance.dash);
        }

        /// <summary>
        /// The input's direction in whole degrees clockwise from up: right 90, down 180, left -90.
        /// </summary>
        public int InputAngle()
        {
            // Atan2 takes x first here, which measures the angle from up. No input gives 0, the
            // same as up.
            return Mathf.RoundToInt(Mathf.Atan2(moveInput.x, moveInput.y) * Mathf.Rad2Deg);
        }

        public int PlayerXDirection()
        {
            return isRight ? 1 : -1;
        }
    }
}
