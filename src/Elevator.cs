/*
 * Makes a lift that carries the non-static rigidbodies standing in its trigger. Bodies that enter
 * are added to objects, and players get their PlayerMovement.elevator pointed at this lift. While
 * holdingUp or holdingDown is set and locked is clear, Update moves the lift and every listed
 * rider 10 units per second until the lift reaches the top or bottom world height.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Elevator : MonoBehaviour
{
    int onElevator;

    public List<GameObject> objects;
    GameObject Bob;
    GameObject Ern;
    GameObject Rick;

    public bool locked;
    public float top;
    public float bottom;

    [HideInInspector]
    public bool holdingUp;
    [HideInInspector]
    public bool holdingDown;

    private void Start()
    {
        // Replaces any list filled in the inspector, so riders come only from trigger contacts.
        objects = new List<GameObject>();
    }

    private void Update()
    {
        // Nothing moves while the list is empty, and up takes priority when both holding flags are
        // set.
        if (objects.Count > 0 & !locked)
        {
            if (holdingUp)
            {
                // The height is checked before the step, so the lift can pass top by one frame's
                // movement; at 10 units per second and a 0.02 s frame, that is up to 0.2 units.
                if(transform.position.y < top)
                {
                    transform.Translate(Vector2.up * 10 * Time.deltaTime);

                    // ToArray gives a copy, so destroyed riders can be removed from the list
                    // during the loop. Distinct moves a rider listed for two colliders once.
                    foreach (GameObject obj in objects.Distinct().ToArray())
                    {
                        if (obj == null)
                        {
                            // A destroyed rider compares equal to null under Unity's ==, so it is
                            // dropped from the list instead of being moved.
                            objects.Remove(obj);
                            continue;
                        }
                        obj.transform.Translate(Vector2.up * 10 * Time.deltaTime);
                    }
                }
            }
            else if (holdingDown)
            {
                if(transform.position.y > bottom)
                {
                    transform.Translate(Vector2.down * 10 * Time.deltaTime);
                    foreach( GameObject obj in objects.Distinct().ToArray())
                    {
                        if (obj == null)
                        {
                            objects.Remove(obj);
                            continue;
                        }
                        obj.transform.Translate(Vector2.down * 10 * Time.deltaTime);
                    }
                }
            }
            //Move by 10Units/Sec!

        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            // Only bodies that can move ride along; static bodies are ignored.
            if (collision.gameObject.GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Static)
            {
                objects.Add(collision.gameObject);
                if(collision.gameObject.GetComponent<PlayerMovement>() != null)
                {
                    collision.gameObject.GetComponent<PlayerMovement>().elevator = this;
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<Rigidbody2D>() != null)
        {
            if (collision.gameObject.GetComponent<Rigidbody2D>().bodyType != RigidbodyType2D.Static)
            {
                // A body is listed once per collider inside, and keeps its link until the last
                // leaves.
                objects.Remove(collision.gameObject);
                // For example, a player with two colliders is listed twice. The first exit leaves
                // one entry, so the elevator link stays; the second exit clears it.
                if(collision.gameObject.GetComponent<PlayerMovement>() != null && !objects.Contains(collision.gameObject))
                {
                    collision.gameObject.GetComponent<PlayerMovement>().elevator = null;
                }
            }
        }

    }

}
