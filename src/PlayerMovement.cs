using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// A character's state that the other scripts read and set, and the join between the player's input
/// and the scripts that move the character, ride the elevator, control Mike, press buttons and
/// interact.
/// </summary>
public class PlayerMovement : MonoBehaviour
{
    public bool isBot;
    public int hearts;
    public int carrying;

    public bool wallJumpUnlocked;
    public bool wallJumped;
    public bool noBetterJump;
    public bool upsideDown;
    public bool isSwimming;
    public bool isFlying;
    public bool grabbed;
    public bool clawCaptured;
    public bool dead;
    public bool cantDie;
    public bool controllingMike;

    /// <summary>
    /// The transform the camera follows: this character's own, or Mike's while controlling him.
    /// </summary>
    [HideInInspector]
    public Transform currentTransform;
    [HideInInspector]
    public Elevator elevator;

    Range range;

    void Awake()
    {
        currentTransform = transform;
        hearts = GameManager.heartsUnlocked;
    }

    void Update()
    {
        if (isBot)
        {
            return;
        }

        float horizontal = Input.GetAxisRaw("Horizontal");
        GetComponent<CharacterController2D>().Move(controllingMike ? 0 : horizontal);

        if (controllingMike)
        {
            Rigidbody2D mike = currentTransform.GetComponent<Rigidbody2D>();
            mike.velocity = new Vector2(horizontal * 12, mike.velocity.y);
            // Mike faces the way he walks; MikeShooting reads the x scale as his facing.
            if (horizontal != 0)
            {
                currentTransform.localScale = new Vector2(horizontal > 0 ? 1 : -1, currentTransform.localScale.y);
            }
            if (Input.GetButton("Fire1"))
            {
                currentTransform.GetComponent<MikeShooting>().Shoot();
            }
        }

        if (elevator != null)
        {
            elevator.holdingUp = Input.GetAxisRaw("Vertical") > 0;
            elevator.holdingDown = Input.GetAxisRaw("Vertical") < 0;
        }

        if (Input.GetButtonDown("Interact") && range != null)
        {
            range.Interact(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Range>() != null)
        {
            range = collision.GetComponent<Range>();
            range.EnteredRange(gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Range>() != null)
        {
            collision.GetComponent<Range>().ExitedRange(gameObject);
            if (range == collision.GetComponent<Range>())
            {
                range = null;
            }
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "ButtonMain")
        {
            collision.gameObject.GetComponentInParent<ButtonScript>().Pressed(gameObject);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.name == "ButtonMain")
        {
            collision.gameObject.GetComponentInParent<ButtonScript>().Unpressed();
        }
    }

    public void Carry(int id)
    {
        carrying = id;
    }

    /// <summary>
    /// A short rumble, only when playing with a controller.
    /// </summary>
    public void VibrateDefault()
    {
        if (GameManager.controller && Gamepad.current != null)
        {
            Gamepad.current.SetMotorSpeeds(0.5f, 0.5f);
            Invoke("StopVibrating", 0.2f);
        }
    }

    void StopVibrating()
    {
        Gamepad.current?.SetMotorSpeeds(0, 0);
    }

    public void StartControllingMike()
    {
        controllingMike = true;
        currentTransform = GameObject.Find("Mike").transform;
    }

    public void StopControllingMike()
    {
        controllingMike = false;
        currentTransform = transform;
    }

    /// <summary>
    /// The camera follows this character. The player's own toggle is refused where the level
    /// forbids it; the scene's scripts pass false and are always obeyed.
    /// </summary>
    public void FollowMe(bool toggledByPlayer)
    {
        if (toggledByPlayer && GameManager.GetInstance().cantToggleFollow)
        {
            return;
        }
        FindObjectOfType<CameraFollow>().target = transform;
    }

    /// <summary>
    /// Refills every unlocked heart. The scripts pass false: the refill is not animated.
    /// </summary>
    public void FullHearts(bool animate)
    {
        hearts = GameManager.heartsUnlocked;
    }

    public void Hurt()
    {
        hearts--;
        if (hearts <= 0)
        {
            Die();
        }
    }

    /// <summary>
    /// The scene's LevelOptions decide whether the music fades out and whether the scene restarts:
    /// on any death, or once no character is left alive.
    /// </summary>
    public void Die()
    {
        if (cantDie)
        {
            return;
        }
        dead = true;

        LevelOptions levelOptions = FindObjectOfType<LevelOptions>();
        if (levelOptions == null)
        {
            return;
        }
        if (!levelOptions.dontFadeOutMusicOnDeath)
        {
            FindObjectOfType<Music>().FadeOut();
        }
        if (levelOptions.anyDeadRestartsScene || (levelOptions.dyingRestartsScene && GameManager.PickTarget() == null))
        {
            FindObjectOfType<FadeToBlack>().StartInstant(SceneManager.GetActiveScene().name);
        }
    }

    public void StopSwimming()
    {
        isSwimming = false;
    }

    public void DisableFlying()
    {
        isFlying = false;
    }

    public void Flip()
    {
        GetComponent<CharacterController2D>().Flip();
    }
}
