/*
 * Moves a platform between two points and carries riders with it. Update heads toward point2, and
 * within 0.4 units either turns back toward point1 or, with dontLoop, stops; point1 works the same
 * way. Each frame the platform's actual displacement is added to every object in players. The
 * trigger fills that list with objects that have a dynamic Rigidbody2D. StartMoving and StopMoving
 * toggle motion, and startMoving calls StartMoving in Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public float speed = 1f;
    public Vector2 point1;
    public Vector2 point2;

    private bool back;
    private bool moving;

    public bool startMoving;
    public bool dontLoop;

    public List<GameObject> players;

    void Start()
    {
        if (startMoving)
            StartMoving();

        if (players == null)
            players = new List<GameObject>();
    }

    private void MoveTowardsPoint(Vector2 whichPoint)
    {
        // At speed 1 and 60 fps the step is 7.5 * 1 / 60 = 0.125 units per frame.
        float step = 7.5f * speed * Time.deltaTime; // calculate distance to move
        Vector3 pos = transform.position;

        transform.position = Vector2.MoveTowards(transform.position, whichPoint, step);

        // Using the real change rather than step moves riders exactly as far as the platform,
        // including the shorter final step.
        Vector3 movement = transform.position - pos;

        if (players.Count > 0)
        {
            foreach (GameObject g in players)
            {
                // Riders destroyed while listed are skipped, not removed.
                if (g != null)
                    g.transform.position += movement;
            }
        }
    }

    void Update()
    {
        if (moving)
        {
            if (back == false)
            {
                MoveTowardsPoint(point2);


                if (Vector2.Distance(transform.position, point2) < .4f)
                {
                    if (!dontLoop)
                    {
                        back = true;
                    }
                    else
                    {
                        // With dontLoop, back is left unchanged when the platform stops here.
                        moving = false;
                    }
                }

            }
            else
            {
                MoveTowardsPoint(point1);

                if (Vector2.Distance(transform.position, point1) < .4f)
                {
                    if (!dontLoop)
                    {
                        back = false;
                    }
                    else
                    {
                        moving = false;
                    }
                }
            }
        }
    }

    public void StartMoving()
    {
        moving = true;
    }

    public void StopMoving()
    {
        moving = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only objects with a dynamic Rigidbody2D are carried, and each is listed once.
        if(!players.Contains(collision.gameObject))
            if(collision.gameObject.GetComponent<Rigidbody2D>() != null)
                if(collision.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
                    players.Add(collision.gameObject);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (players.Contains(collision.gameObject))
            if (collision.gameObject.GetComponent<Rigidbody2D>() != null)
                if (collision.gameObject.GetComponent<Rigidbody2D>().bodyType == RigidbodyType2D.Dynamic)
                    players.Remove(collision.gameObject);
    }
}
