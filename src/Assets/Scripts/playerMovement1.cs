/*
 * Moves the first player with A and D, jumps on X when a ground check overlaps the ground layer,
 * and mirrors the sprite toward the direction of travel. Update reads input into horizontal and
 * FixedUpdate turns it into velocity, keeping the vertical speed from gravity and jumps;
 * playerShoot1 reads the sign of localScale.x set by Flip to aim.
 */
using UnityEngine;
using UnityEngine.UI;

public class playerMovement1 : MonoBehaviour
{
    public playerShoot1 playerShoot;
    public float speed = 8f;
    public float jumpingPower = 16f;
    private bool isFacingRight = true;

    private float horizontal;
    public BoxCollider2D groundCheck;
    public Rigidbody2D rb;
    private bool grounded;
    public LayerMask groundLayer;
    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // A wins when both A and D are held.
        if (Input.GetKey(KeyCode.A))
        {
            horizontal = -1f;
        }
        else if (Input.GetKey(KeyCode.D))
        {
            horizontal = 1f;
        }
        else
        {
            horizontal = 0f;
        }

        grounded = IsGrounded();

        if (Input.GetKeyDown(KeyCode.X) && grounded)
        {
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpingPower);
        }

        animator.SetBool("isJumping", !grounded);

        Flip();
    }

    void FixedUpdate()
    {
        rb.linearVelocity = new Vector2(horizontal * speed, rb.linearVelocity.y);
        animator.SetFloat("xVelocity", Mathf.Abs(rb.linearVelocity.x));
        animator.SetFloat("yVelocity", rb.linearVelocity.y);
    }

    private bool IsGrounded()
    {
        // True when any collider on groundLayer overlaps the world bounds of the ground-check box.
        return Physics2D.OverlapArea(groundCheck.bounds.min, groundCheck.bounds.max, groundLayer);
    }

    private void Flip()
    {
        if (isFacingRight && horizontal < 0f || !isFacingRight && horizontal > 0f)
        {
            isFacingRight = !isFacingRight;
            Vector3 scale = transform.localScale;
            scale.x *= -1f;
            transform.localScale = scale;
        }
    }
}
