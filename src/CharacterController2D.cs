/*
 * Sets a 2D character's horizontal velocity to 12 times the input while keeping its vertical
 * velocity, and after a wall jump blends toward that velocity instead of setting it. When the sign
 * of the input changes facing, it mirrors the object by negating its x scale.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterController2D : MonoBehaviour{
	private Rigidbody2D rb;
	private PlayerMovement playerMovement;

	[HideInInspector] public bool FacingRight = true;
	private Vector3 Velocity = Vector3.zero;

	private void Awake()
	{
		rb = GetComponent<Rigidbody2D>();
		playerMovement = GetComponent<PlayerMovement>();
	}

	public void Move(float move)
	{
		if(!playerMovement.wallJumped)
        {
			rb.velocity = new Vector2(move * 12, rb.velocity.y);
        }
        else
        {
			print("lerping");

			rb.velocity = Vector2.Lerp(rb.velocity, new Vector2(move * 12, rb.velocity.y), .5f * Time.deltaTime);
		}
		
		// An input of zero leaves the facing unchanged.
		if (move > 0 && !FacingRight)
		{
			Flip();
		}

		else if (move < 0 && FacingRight)
		{
			Flip();
		}
	}

	public void Flip()
	{
		FacingRight = !FacingRight;
		
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		
		transform.localScale = scale;
	}
}
