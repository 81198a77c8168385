/*
 * Sets up an NPC's look and its walk-in. Start picks the "fired" animator once the "Chapter 4"
 * event is recorded, and the normal one otherwise. A nonzero walkTo is handed to the NPC component
 * as a target x, and the sorting layer switches to "NPC" a second later. Update waits until the
 * object is within 0.5 of that x, then sets its final state once, depending on the scene. Touching
 * anything tagged "Hurt" calls Hurt on the object named "Bob".
 */
using UnityEngine;

public class Mike : MonoBehaviour
{
    public RuntimeAnimatorController normal;
    public RuntimeAnimatorController fired;
    public SpriteRenderer heart1;
    public SpriteRenderer heart2;
    public SpriteRenderer heart3;

    public float walkTo;
    private bool walkToFinished;

    // Start is called before the first frame update
    void Start()
    {
            if (GameManager.events.Contains("Chapter 4"))
            {
                GetComponent<Animator>().runtimeAnimatorController = fired;
            }
            else
            {
                GetComponent<Animator>().runtimeAnimatorController = normal;
            }

        // A walkTo of 0 means no walk, so x = 0 can't be used as a target.
        if(walkTo != 0)
        {
            GetComponent<NPC>().moveToX = walkTo;
            // The method is called by its name as a string, so renaming SortingLayer silently
            // breaks this delayed call.
            Invoke("SortingLayer", 1);
        }
    }

    void SortingLayer()
    {
        GetComponent<SpriteRenderer>().sortingLayerName = "NPC";
    }

    // Update is called once per frame
    void Update()
    {
        // walkToFinished keeps the arrival setup from running again on later frames.
        if(walkTo != 0 && !walkToFinished)
        if(Vector2.Distance(transform.position, new Vector2(walkTo, transform.position.y)) < 0.5f)
            {
                // In "Exit Room" the NPC flips its sprite, enables its collider and plays idle;
                // elsewhere it becomes a dynamic, non-trigger body.
                if(GameManager.currentSceneName == "Exit Room")
                {
                    GetComponent<SpriteRenderer>().flipX = true;
                    GetComponent<BoxCollider2D>().enabled = true;
                    GetComponent<SpriteRenderer>().sortingLayerName = "NPC";
                    GetComponent<Animator>().Play("idle");
                }
                else
                {
                    GetComponent<SpriteRenderer>().sortingLayerName = "NPC";
                    GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
                    GetComponent<BoxCollider2D>().isTrigger = false;
                }

                walkToFinished = true;
            }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "Hurt")
        {
            GameObject.Find("Bob").GetComponent<PlayerMovement>().Hurt();
        }
    }
}
