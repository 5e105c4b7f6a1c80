/*
 * Player platforming: FixedUpdate sets horizontal velocity from input, and Update checks the
 * ground, handles jumps, mirrors the sprite and drives the animator, in that order, so each step
 * sees this frame's ground result. PlayerStats disables this component during knockback, which
 * keeps FixedUpdate from overwriting the push.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public static PlayerMovement instance;

    [Header("Controller")]
    [SerializeField]
    private KeyCode jumpKey = KeyCode.W;
    [SerializeField]
    private KeyCode altJumpKey = KeyCode.UpArrow;
    [SerializeField]
    private KeyCode altJumpKey2 = KeyCode.Space;

    [Header("Stats")]
    public float speed;
    public float jumpHeight;
    public int extraJumpsValue;
    private float moveInput;
    public bool isInvincible;

    [Header("Ground Check")]
    private bool isGrounded, isAir;
    [SerializeField]
    private float checkRadius = 0.2f;
    [SerializeField]
    private Transform groundCheck;
    [SerializeField]
    private LayerMask groundLayer;

    [Header("References")]
    [SerializeField]
    private Transform sprite;
    [SerializeField]
    private Animator animator;
    [Header("Effects")]
    [SerializeField]
    private GameObject deathFx;
    [SerializeField]
    private GameObject hitEffectPP;
    [SerializeField]
    private ParticlePlayer fxPlayer;
    [Header("SFX")]
    [SerializeField]
    private Sound jumpSfx;
    [SerializeField]
    private Sound hurtSfx;
    [SerializeField]
    private Sound landSfx;
    [SerializeField]
    private Sound[] deathSfx;

    private bool facingRight = true; // AIM RELATED
    private int extraJumps;
    private Rigidbody2D rb;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        instance = this;
    }

    private void Update ()
    {
        GroundHandler();
        JumpHandler();
        FlipHandler();
        AnimationHandler();
    }
    
    private void GroundHandler()
    {
        isGrounded = Physics2D.OverlapCircle(groundCheck.position, checkRadius, groundLayer);

        // isAir latches on the first airborne frame so the landing sound plays once per landing.
        if (!isGrounded)
        {
            if (!isAir)
            {
                isAir = !isAir;
            }
        }

        else
        {
            if (isAir)
            {
                isAir = false;

                AudioManager.instance.PlaySFX(landSfx);
            }
        }
    }

    private void JumpHandler()
    {
        if (isGrounded)
        {
            // Refilled every grounded frame, so extra jumps count down only in the air;
            // extraJumpsValue 1 allows one mid-air jump.
            extraJumps = extraJumpsValue;
        }

        if (Input.GetKeyDown(jumpKey) || Input.GetKeyDown(altJumpKey) || Input.GetKeyDown(altJumpKey2))
        {
            if (isGrounded)
            {
                // Assigning velocity also zeroes horizontal speed until FixedUpdate restores it,
                // and vertical speed is replaced rather than added, so every jump reaches the same
                // height.
                rb.velocity = Vector2.up * jumpHeight; // NORMAL JUMP
                fxPlayer.PlayFX(1);
                AudioManager.instance.PlaySFX(jumpSfx);

            }
            else
            {
                if (extraJumps > 0)
                {
                    rb.velocity = Vector2.up * jumpHeight; // DOUBLE JUMP
                    extraJumps--;
                    fxPlayer.PlayFX(2);
                    AudioManager.instance.PlaySFX(jumpSfx);
                }
            }
        }
    }

    private void AnimationHandler()
    {
        if (isGrounded)
        {
            // moveInput comes from the latest physics step.
            if (moveInput == 0)
            {
                animator.SetBool("isRunning", false);
            }

            else
            {
                animator.SetBool("isRunning", true);
            }
            animator.SetBool("isAir", false);
        }

        else
        {
            animator.SetBool("isRunning", false);
            animator.SetBool("isAir", true);
        }
    }

    private void FlipHandler()
    {
        if (!facingRight && moveInput > 0)
        {
            Flip();
        }

        else if (facingRight && moveInput < 0)
        {
            Flip();
        }
    }

    private void FixedUpdate()
    {
        // GetAxisRaw gives -1, 0 or 1 from keys with no smoothing, so speed 5 gives exactly -5, 0
        // or 5; vertical speed is kept for gravity and jumps.
        moveInput = Input.GetAxisRaw("Horizontal");
        rb.velocity = new Vector2(moveInput * speed, rb.velocity.y);
    }

    private void Flip()
    {
        facingRight = !facingRight;
        // Only the sprite is mirrored, so colliders and groundCheck stay put.
        Vector3 invertScale = sprite.transform.localScale;
        invertScale.x *= -1;
        sprite.transform.localScale = invertScale;
    }
}
