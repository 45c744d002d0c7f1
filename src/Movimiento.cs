/*
 * Reads input in Update and passes it to CharacterController2D in FixedUpdate. The input is the
 * horizontal axis times runSpeed, a jump flag cleared after each physics step, and a crouch flag
 * held from the Crouch press to its release. OnLanding and OnCrouching update the animator and
 * play the landing sound when called.
 */
using UnityEngine;

public class Movimiento : MonoBehaviour
{

	public CharacterController2D controller;
	public Animator animator;

	public float runSpeed = 40f;

	public float horizontalMove = 0f;
	private bool jump = false;
	private bool crouch = false;

	// Update is called once per frame
	void Update()
	{

		horizontalMove = Input.GetAxisRaw("Horizontal") * runSpeed;

		animator.SetFloat("Speed", Mathf.Abs(horizontalMove));


		if (Input.GetButtonDown("Jump"))
		{
			jump = true;
			animator.SetBool("IsJumping", true);
        }

		if (Input.GetButtonDown("Crouch"))
		{
			crouch = true;
		}
		else if (Input.GetButtonUp("Crouch"))
		{
			crouch = false;
		}

	}

    public void OnLanding()
    {
        //aterrizar sonido.
        animator.SetBool("IsJumping", false);
        gameObject.GetComponent<personajeSonido>().Aterrizar();
    }

	public void OnCrouching(bool isCrouching)
	{
		animator.SetBool("IsCrouching", isCrouching);
	}

    void FixedUpdate()
	{
		// Move our character
		controller.Move(horizontalMove * Time.fixedDeltaTime, crouch, jump);
		jump = false;
	}


}
