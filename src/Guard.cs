/*
 * Drives an enemy that either rolls at speed 3 in direction dir or patrols between two x
 * positions, pausing at each for patrolPointWait seconds through Invoke callbacks that flip its
 * scale and restart its animation. An attack holds its horizontal motion at zero for one second. A
 * character hitting it from more than one unit above is bounced up at 20, and touching an object
 * named DestructionZone makes it flash, play a sound, leave a broken prefab and be destroyed 0.1 s
 * later.
 */
using UnityEngine;
using TextJuicer;

public class Guard : MonoBehaviour
{
    public GameObject brokenPrefab;
    public GameObject wheel;
    public SpriteRenderer spriteRenderer;
    public Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// oneDirection and patrol can both be set; both write the velocity each frame, and the patrol
    /// write comes second.
    /// </summary>
    public bool oneDirection;
    public int dir;

    public bool patrol;
    /// <summary>
    /// False while heading to the left point, true while heading to the right one.
    /// </summary>
    private bool back;

    public float patrolPointWait;
    /// <summary>
    /// Set while stopped at a point, so Update doesn't schedule another Invoke on every frame of
    /// the wait.
    /// </summary>
    bool waiting;

    private bool attacking;


    public float patrolSpeed;

    public float patrolPointLeft;
    public float patrolPointRight;

    // Start is called before the first frame update
    void Start()
    {
        if(animator != null)
        {
            animator.SetFloat("speed", 1);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!attacking)
        {
            if(oneDirection)
            {
                rb.velocity = new Vector2(3 * dir, rb.velocity.y);

                if(wheel != null)
                {
                    wheel.transform.Rotate(Vector3.back * Time.deltaTime * 300);
                }
            }

            if (patrol)
            {
                if (!back)
                {
                    // Arrival means being within .5 units: with a left point of -4, x -3.6 is .4
                    // away and counts as arrived.
                    if (Mathf.Abs(transform.position.x - patrolPointLeft) > .5f)
                    {
                        rb.velocity = new Vector2(-patrolSpeed, rb.velocity.y);

                        if (wheel != null)
                        {
                            wheel.transform.Rotate(Vector3.back * Time.deltaTime * 300);
                        }
                    }
                    else
                    {
                        if (!waiting)
                        {
                            // The callback flips back and clears waiting, so the right-hand leg
                            // starts once the wait is over.
                            Invoke("StartRight", patrolPointWait);

                            rb.velocity = new Vector2();

                            if (animator != null)
                            {
                                animator.SetFloat("speed", 0);
                            }

                            waiting = true;
                        }
                        
                    }
                }
                else
                {
                    if (Mathf.Abs(transform.position.x - patrolPointRight) > .5f)
                    {
                        rb.velocity = new Vector2(patrolSpeed, rb.velocity.y);

                        if (wheel != null)
                        {
                            wheel.transform.Rotate(Vector3.back * Time.deltaTime * 300);
                        }
                    }
                    else
                    {
                        if(!waiting)
                        {
                            Invoke("StartLeft", patrolPointWait);
                            
                            rb.velocity = new Vector2();

                            if (animator != null)
                            {
                                animator.SetFloat("speed", 0);
                            }

                            waiting = true;
                        }
                        
                    }
                }
            }
        }
        else
        {
            // Only the horizontal velocity is zeroed, so gravity still acts during an attack.
            rb.velocity = new Vector2(0, rb.velocity.y);
        }
        
    }

    private void StartRight ()
    {
        back = true;

        // Scale x 1 faces the guard right for the leg toward patrolPointRight; StartLeft uses -1.
        transform.localScale = new Vector2(1, transform.localScale.y);

        if (animator != null)
        {
            animator.SetFloat("speed", 1);
        }

        waiting = false;
    }

    private void StartLeft ()
    {
        back = false;

        transform.localScale = new Vector2(-1, transform.localScale.y);

        if (animator != null)
        {
            animator.SetFloat("speed", 1);
        }

        waiting = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            // Compares centres, so only a character whose position is more than one unit above the
            // guard is bounced.
            if (collision.gameObject.transform.position.y > transform.position.y + 1f)
            {
                // Set before the upward velocity, presumably so the character's own jump handling
                // leaves the bounce alone.
                collision.gameObject.GetComponent<PlayerMovement>().noBetterJump = true;
                collision.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 20f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "DestructionZone")
        {
            Hit();
        }
    }

    void Hit ()
    {
        GameManager.FlashWhite(spriteRenderer, .2f);

        if (wheel != null)
        {
            GameManager.FlashWhite(wheel.GetComponent<SpriteRenderer>(), .2f);
        }
        

        FindObjectOfType<AudioManager>().Play("KillGuard");

        if (brokenPrefab != null)
        {
            Instantiate(brokenPrefab, transform.position, new Quaternion());
        }
        
        // The 0.1 s delay lets the 0.2 s white flash start before the object disappears.
        Destroy(this.gameObject, .1f);
    }

    public void EmployeeAttack ()
    {
        if (animator != null)
        {
            animator.Play("smash");
        }

        rb.velocity = new Vector2(0, rb.velocity.y);

        attacking = true;

        // StopAttacking returns the guard to idle and lets Update move it again.
        Invoke("StopAttacking", 1);
    }

    void StopAttacking ()
    {
        if (animator != null)
        {
            animator.Play("idle");
        }

        attacking = false;
    }
}
