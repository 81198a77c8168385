/*
 * Walks an object back and forth between leftX and rightX while on is set. It moves 10 units per
 * second toward the current side. On reaching or passing that side, it stops the walk animation
 * and waits waitTime seconds. It then reverses direction, turns around, and restarts the
 * animation. Turning uses flipX when flipSprite is set, and otherwise negates the x scale.
 */
using UnityEngine;

public class Patrol : MonoBehaviour
{
    public bool on;

    public float rightX;
    public float leftX;

    public float waitTime;
    private float waitTimer;

    private bool waiting;
    /// <summary>
    /// Patrol starts heading right.
    /// </summary>
    private bool right = true;

    public bool flipSprite;

    private void Update()
    {
        if (on)
        {
            if (!waiting)
            {
                if (right)
                {
                    // The move and the arrival check are separate ifs, so arrival is caught on the
                    // frame the move crosses rightX; for example, from x 9.9 a step of 0.16 lands
                    // at 10.06, and waiting starts that same frame.
                    if (transform.position.x < rightX)
                        transform.Translate(Vector2.right * Time.deltaTime * 10f);

                    if (transform.position.x >= rightX)
                    {
                        waitTimer = waitTime;
                        WalkAnimStop();
                        waiting = true;                        
                    }
                }

                if (!right)
                {
                    if (transform.position.x > leftX)
                        transform.Translate(Vector2.left * Time.deltaTime * 10f);

                    if (transform.position.x <= leftX)
                    {
                        waitTimer = waitTime;
                        WalkAnimStop();
                        waiting = true;
                    }
                }
            }
            else
            {
                // The timer runs only while waiting; a waitTime of 0 turns the object on the next
                // frame.
                waitTimer -= Time.deltaTime;

                if (waitTimer <= 0f)
                {
                    if (right)
                    {
                        right = false;

                        if (flipSprite)
                        {
                            GetComponent<SpriteRenderer>().flipX = true;
                        }
                        else
                        {
                            // Negating the x scale mirrors the object and its children; doing it
                            // at each turn alternates the facing.
                            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
                        }

                        WalkAnimStart();

                        waiting = false;
                    }
                    else
                    {                    
                        right = true;

                        if (flipSprite)
                        {
                            GetComponent<SpriteRenderer>().flipX = false;
                        }
                        else
                        {
                            transform.localScale = new Vector2(-transform.localScale.x, transform.localScale.y);
                        }

                        WalkAnimStart();

                        waiting = false;
                    }
                }
            }
        }
    }

    private void WalkAnimStart()
    {
        // The Animator is searched in children too; with none found, the animation is left alone.
        if (GetComponentInChildren<Animator>() != null)
            GetComponentInChildren<Animator>().SetFloat("speed", 1f);
    }
    private void WalkAnimStop()
    {
        if (GetComponentInChildren<Animator>() != null)
            GetComponentInChildren<Animator>().SetFloat("speed", 0f);
    }
}
