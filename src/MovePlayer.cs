/*
 * Keyboard movement for the player, applied directly to the Rigidbody2D each frame. The arrow keys
 * set horizontal speed to ±speedForce and flip the x scale; with no arrow held, horizontal motion
 * stops. Jump adds an upward force when canJump is set and the player is not crouching. Crouch
 * swaps speedForce between crouchForce and walkforce and toggles colliderToDisable.
 */
using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    private Vector3 localScale;
    public float jumpForce;
    private Rigidbody2D rg;
    public Animator animator;
    public Collider2D colliderToDisable;
    public bool FacingRight = false;
    public float speedForce;
    public float crouchForce;
    public float walkforce;
    public bool contacto = false;
    public bool canJump = true;


    void Start()
    {
        localScale = transform.localScale;
        rg = gameObject.GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            animator.SetFloat("Speed", 1);
            rg.velocity = new Vector2(speedForce, rg.velocity.y);
            FacingRight = true;
            localScale.x = 1;
            transform.localScale = localScale;
        }
        else if (Input.GetKey(KeyCode.LeftArrow))
        {
            animator.SetFloat("Speed", 1);
            rg.velocity = new Vector2(-speedForce, rg.velocity.y);
            FacingRight = false;
            localScale.x = -1;
            transform.localScale = localScale;
        }
        else
        {
            animator.SetFloat("Speed", 0);
            rg.velocity = new Vector2(0, rg.velocity.y);
        }

        // canJump is cleared here, so pressing Jump again in the air adds no force until LandCheck
        // restores it.
        if (Input.GetButtonDown("Jump") && !animator.GetBool("IsCrouching") && canJump)
        {
            canJump = false;
            animator.SetBool("IsJumping", true);
            rg.AddForce(new Vector2(0, jumpForce));
        }

        if (Input.GetButtonDown("Crouch"))
        {
            animator.SetBool("IsCrouching", true);
            colliderToDisable.enabled = false;
            speedForce = crouchForce;
            
        }
        else if (Input.GetButtonUp("Crouch") && contacto == false)
        {
            // Reached only when contacto is false. Under an overhead Scenario object, the crouch
            // stays until CielingCheck's exit handler undoes it.
            animator.SetBool("IsCrouching", false);
            colliderToDisable.enabled = true;
            speedForce = walkforce;
        }
    }
}
