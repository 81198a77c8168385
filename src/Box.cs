/*
 * Makes a breakable box that vanishes when it enters a trigger named DestructionZone, unless it is
 * tagged MetalBox, and that presses and releases buttons by touching their ButtonMain part.
 * Breaking records destroyEvent through GameManager.AddEvent. On a later Start, a box with save
 * set destroys itself at once if that event is already in GameManager.events, so a broken box
 * stays broken across loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Box : MonoBehaviour
{
    public GameObject[] pieces;
    public bool save;
    public string destroyEvent;

    void Start()
    {
        if (save == true)
        {
            // An empty or null event name skips the check, so a box without an event never removes
            // itself on load.
            if (destroyEvent != "" && destroyEvent != null)
            {
                if (GameManager.events.Contains(destroyEvent))
                {
                    Destroy(gameObject);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "DestructionZone" && gameObject.tag != "MetalBox")
        {
            StartCoroutine(Breaking());
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.name == "ButtonMain")
        {
            // Passes the box itself as the presser, so the button can carry the box down with the
            // plate.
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

    IEnumerator Breaking()
    {
        GameManager.AddEvent(destroyEvent);

        FindObjectOfType<AudioManager>().Play("CrushWoodenBox");

        GameObject.Find("Rick").GetComponent<PlayerMovement>().VibrateDefault();

        // The box is hidden and its collider turned off rather than being destroyed, and the
        // static body keeps it from moving while its pieces fly out.
        GetComponent<SpriteRenderer>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;

        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        foreach (GameObject item in pieces)
        {
            item.SetActive(true);
            item.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(20, -20), Random.Range(20, -20));
            // Integer literals pick the int overload of Random.Range, which excludes the upper
            // bound, so each piece gets a whole-number lifetime of 1, 2 or 3.
            item.GetComponent<SlowlyFadeAway>().lifetime = Random.Range(1, 4);
        }
        yield return new WaitForSeconds(0);
    }

}
