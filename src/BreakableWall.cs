/*
 * Wall that shatters into loose pieces when a DestructionZone touches it, and stays gone on later
 * loads once destroyedEvent is recorded.
 */
using UnityEngine;

public class BreakableWall : MonoBehaviour
{
    public string destroyedEvent;
    
    public GameObject [] pieces;
    // Start is called before the first frame update
    void Start()
    {
        // An empty destroyedEvent never removes the wall on load.
        if (GameManager.events.Contains(destroyedEvent) && destroyedEvent != "")
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "DestructionZone")
        {
            Break();
        }
    }

    private void Break()
    {
        GameManager.AddEvent(destroyedEvent);

        FindObjectOfType<AudioManager>().Play("Explosion");
       foreach (GameObject go in pieces)
        {
            go.SetActive(true);
            go.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(20, -20), Random.Range(20, -20));
            // The int overload yields a whole number from 1 to 3.
            go.GetComponent<SlowlyFadeAway>().lifetime = Random.Range(1, 4);
            // Unparenting lets the pieces outlive the Destroy of this wall below.
            go.transform.parent = null;
        }
        

        Destroy(gameObject);
    }
}
