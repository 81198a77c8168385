/*
 * A claw that, while on, moves toward a picked character, drops a chain section prefab at timed
 * intervals and records its pose on every physics step. Grabbing its target, touching the boulder
 * tilemap or finding no living target makes it return. On the way back it replays the recorded
 * poses newest first and destroys one section per step. It carries a caught character as a child,
 * and kills non-bot targets unless notDangerous is set. When the records run out it switches off,
 * may release its catch, and resets through OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;

public class MetalClaw : MonoBehaviour
{
    public GameObject target;
    public GameObject sectionPre;
    /// <summary>
    /// Counts down to the next section spawn. It is reset to 0.07 / (1 + speed), so speed 0 gives
    /// 0.07 s and speed 1 gives 0.035 s.
    /// </summary>
    private float timer;
    private Animator animator;
    private bool returning;
    /// <summary>
    /// Record stores this on every physics step, so consecutive entries can refer to the same
    /// section.
    /// </summary>
    private GameObject lastSection;
    /// <summary>
    /// positions, rotations and sections are parallel lists that keep the newest entry at index 0.
    /// Rewind takes entries from that end, so the claw retraces its path in reverse.
    /// </summary>
    private List<Vector3> positions;
    private List<Vector3> rotations;
    private List<GameObject> sections;
    public bool notDangerous;
    public bool on;
    public bool releaseWhenFinished;
    public int speed;
    public bool notInForeground;

    /// <summary>
    /// Rewind and Release also call this as a reset. The fresh lists drop all old records, and
    /// target is picked again.
    /// </summary>
    void OnEnable()
    {
        target = GameManager.PickTarget();
        animator = transform.GetComponentInChildren<Animator>();

        positions = new List<Vector3>();
        rotations = new List<Vector3>();
        sections = new List<GameObject>();
    }

    void Update()
    {
        if (on)
        {
            timer -= Time.deltaTime;

            if (!notInForeground)
            {
                GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Foreground 1";
            }
            else
            {
                GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Props 2";
            }

            // A target more than 160 units away removes the whole claw. Sections that were already
            // spawned are not destroyed here.
            if (target != null && Vector2.Distance(target.transform.position, transform.position) > 160)
            {
                Destroy(gameObject);
            }

            if (!returning)
            {
                if(timer <= 0)
                {
                    // Sections are left at the claw's current position and angle, which forms the
                    // trail back to the start.
                    GameObject newSection = Instantiate(sectionPre, transform.position, transform.rotation);

                    if (notInForeground)
                    {
                        newSection.GetComponent<SpriteRenderer>().sortingLayerName = "Props 2";
                    }
                    else
                    {
                        newSection.GetComponent<SpriteRenderer>().sortingLayerName = "Foreground 1";
                    }
                    lastSection = newSection;
                    timer = 0.07f / (1 + speed);
                }

                if (target.GetComponent<PlayerMovement>().dead)
                {
                    // If no living target is left the claw starts returning at once.
                    target = GameManager.PickTarget();
                    if(target == null)
                    {
                        returning = true;
                        return;
                    }
                }

                // Atan2 gives the aim angle in degrees, and the sprite is turned 90 degrees past
                // it. For a target straight to the right: 0 + 90 = 90.
                Vector3 difference = target.transform.position - transform.position;
                float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
                transform.rotation = Quaternion.Euler(new Vector3(0f, 0f, rotationZ + 90));


                // Moves 8 units per second times (1 + speed). Speed 1, for example, gives 16.
                transform.position = Vector2.MoveTowards(transform.position, target.transform.position, 8 * Time.deltaTime * (1 + speed));
            }

        }

    }

    /// <summary>
    /// Recording and rewinding both run at the fixed step, one pose per step. Returning therefore
    /// takes as many steps as the outward path was recorded for.
    /// </summary>
    void FixedUpdate()
    {
        if (on)
        {
            if (returning)
            {
                Rewind();
            }
            else
            {
                Record();
            }
        }

    }
    void Record()
    {
        positions.Insert(0, transform.position);
        rotations.Insert(0, transform.eulerAngles);
        sections.Insert(0, lastSection);
    }
    void Rewind()
    {
        // Indexing an empty list throws, and the catch takes that as the end of the return.
        try
        {
            transform.position = positions[0];
            transform.eulerAngles = rotations[0];
        }
        catch
        {
            if (releaseWhenFinished)
            {
                Release();
            }
            returning = false;
            on = false;

            timer = 0;
            // OnEnable picks a new target, so the current one is saved and put back.
            GameObject sameTarget = target;
            OnEnable();
            target = sameTarget;
            return;
        }

        // Destroys the section paired with the pose just applied, which shortens the chain as the
        // claw retracts.
        Destroy(sections[0]);
        positions.RemoveAt(0);
        rotations.RemoveAt(0);
        sections.RemoveAt(0);
    }
    /// <summary>
    /// Only the current target is caught, and only while on. Bots are carried but not killed.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            if (collision.gameObject == target)
            {
                if (on)
                {
                    animator.Play("close");
                    // Parenting makes the caught character follow the claw as it rewinds. Static
                    // keeps physics from moving it meanwhile.
                    collision.transform.parent = transform;
                    collision.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    collision.GetComponent<PlayerMovement>().clawCaptured = true;
                    StartRewind();

                    if (!collision.GetComponent<PlayerMovement>().isBot)
                    {
                        if (!notDangerous)
                        {
                            collision.GetComponent<PlayerMovement>().Die();
                        }
                    }
                }
            }
        }

        if (collision.gameObject.name == "BoulderTilemap")
        {
            StartRewind();
        }
    }
    void StartRewind()
    {
        returning = true;

    }
    /// <summary>
    /// Undoes a capture: unparents and straightens the target, reopens the claw and restores the
    /// target's layer, physics and flag. It then resets the claw.
    /// </summary>
    public void Release()
    {
        GetComponentInChildren<SpriteRenderer>().sortingLayerName = "Props 2";
        // A claw that returned because no living target was left caught no one, so it has no
        // target to release and never closed.
        if (target != null)
        {
            print("released" + target.gameObject.name);
            target.transform.parent = null;
            target.transform.rotation = Quaternion.identity;
            animator.Play("idle");
            target.GetComponent<SpriteRenderer>().sortingLayerName = "Player";
            target.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
            target.GetComponent<PlayerMovement>().clawCaptured = false;
        }
        returning = false;
        on = false;

        timer = 0;
        // Unlike the end of Rewind, this does not keep target, so OnEnable picks a fresh one.
        OnEnable();
    }
}
