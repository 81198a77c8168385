using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

/// <summary>
/// A character's state that the other scripts read and set, and the join between the player's input
/// and the scripts that move the character, ride the elevator, control Mike, press buttons and
/// interact, and between its touch and what it collects, triggers and swims in.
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
    // Where the character started the scene, for dyingRespawnsAllCharacters.
    Vector3 start;
    // The solid collider it touches last, that a wall jump pushes off.
    Collider2D touching;

    void Awake()
    {
        currentTransform = transform;
        hearts = GameManager.heartsUnlocked;
        start = transform.position;
    }

    void Update()
    {
        // A character carried by Ern takes no input, as a bot takes none.
        if (isBot || grabbed)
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

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        // A wall touched at the side: its height spans the character's centre.
        if (Input.GetButtonDown("Jump") && wallJumpUnlocked && touching != null && touching.bounds.min.y < transform.position.y && transform.position.y < touching.bounds.max.y)
        {
            float away = transform.position.x < touching.bounds.center.x ? -1 : 1;
            rb.velocity = new Vector2(12 * away, 20);
            if (away > 0 != GetComponent<CharacterController2D>().FacingRight)
            {
                Flip();
            }
            wallJumped = true;
        }

        // Ern flies while Jump is held, rising at the walking speed.
        if (name == "Ern")
        {
            isFlying = Input.GetButton("Jump");
            if (isFlying)
            {
                rb.velocity = new Vector2(rb.velocity.x, 12);
            }
        }

        if (Input.GetButtonDown("Follow"))
        {
            FollowMe(true);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Range>() != null)
        {
            range = collision.GetComponent<Range>();
            range.EnteredRange(gameObject);
        }
        if (collision.GetComponent<AbilityStation>() != null)
            collision.GetComponent<AbilityStation>().Activate();
        if (collision.GetComponent<FlyingRing>() != null)
            collision.GetComponent<FlyingRing>().Dissapear();
        if (collision.GetComponent<SecretFruit>() != null)
        {
            GameManager.fruits.Add(collision.GetComponent<SecretFruit>().id);
            Destroy(collision.gameObject);
        }
        if (collision.GetComponent<AreaTextTrigger>() != null)
            collision.GetComponent<AreaTextTrigger>().Show();
        if (collision.GetComponent<SecretTrigger>() != null)
            collision.GetComponent<SecretTrigger>().Reveal();
        if (collision.GetComponent<FreezeCamera>() != null)
            collision.GetComponent<FreezeCamera>().Trigger();
        if (collision.GetComponent<GreeceEnabler>() != null)
            collision.GetComponent<GreeceEnabler>().Collided();
        if (collision.GetComponent<Water>() != null)
            isSwimming = true;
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
        if (collision.GetComponent<Water>() != null)
            isSwimming = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        wallJumped = false;
        touching = collision.collider;
        if (collision.gameObject.name == "ButtonMain")
        {
            collision.gameObject.GetComponentInParent<ButtonScript>().Pressed(gameObject);
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (touching == collision.collider)
        {
            touching = null;
        }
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
    /// The scene's LevelOptions decide whether the music fades out, whether every character is put
    /// back at its start, and whether the scene restarts: on any death, or once no character is left
    /// alive.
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
        if (levelOptions.dyingRespawnsAllCharacters)
        {
            foreach (GameObject character in GameManager.GetAllCharacters())
            {
                PlayerMovement other = character.GetComponent<PlayerMovement>();
                character.transform.position = other.start;
                other.dead = false;
                other.FullHearts(false);
            }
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
