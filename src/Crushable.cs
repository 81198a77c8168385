/*
 * Object that a DestructionZone crushes, where function names which private routine of this class
 * runs. Each routine records an event, drops the object into a spinning dynamic fall with a flash
 * and sound. Start uses the same events to remove the object and its related scene objects when it
 * was already crushed.
 */
using UnityEngine;

public class Crushable : MonoBehaviour
{
    public string function;
    
    // Start is called before the first frame update
    void Start()
    {
        if (GameManager.events.Contains("AppleFallenDown") && function == "AppleFallDown")
        {   
            Destroy(GameObject.Find("ScreamCanvas"));         
            Destroy(gameObject);
        }

        if (GameManager.events.Contains("JimmySmashed") && function == "JimmyTestingQuarters")
        {
            Destroy(gameObject);
            if (GameObject.Find("JimmyChapter4") != null)
            {
                Destroy(GameObject.Find("JimmyChapter4"));
            }
            if (GameObject.Find("MikeTestingQuartersGreeting") != null)
            {
                Destroy(GameObject.Find("MikeTestingQuartersGreeting"));
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.gameObject.name == "DestructionZone")
        {
            // Invoke looks the method up by name on this component, so function must match
            // AppleFallDown or JimmyTestingQuarters exactly.
            Invoke(function, 0);
        }
    }

    void AppleFallDown()
    {       
        GameManager.AddEvent("AppleFallenDown");
        Rigidbody2D r2 = GetComponent<Rigidbody2D>();

        r2.bodyType = RigidbodyType2D.Dynamic;
        Destroy(GameObject.Find("ScreamCanvas"));
        GameObject.FindObjectOfType<AudioManager>().Play("Explosion");

        r2.angularVelocity = 300;
        // As a trigger, the apple no longer collides, so it falls through the scene while
        // spinning.
        GetComponent<BoxCollider2D>().isTrigger = true;

        GameManager.FlashWhite(GetComponent<SpriteRenderer>(), 0.17f);    
    }

    void JimmyTestingQuarters()
    {          
        GameManager.AddEvent("JimmySmashed");
        Rigidbody2D r2 = GetComponent<Rigidbody2D>();

        r2.bodyType = RigidbodyType2D.Dynamic;     
        GameObject.FindObjectOfType<AudioManager>().Play("Explosion");

        r2.angularVelocity = 600;
        GetComponent<BoxCollider2D>().enabled = false;
        // The child Barrier collider is also switched off, so it stops blocking as well.
        transform.Find("Barrier").GetComponent<BoxCollider2D>().enabled = false;

        GameManager.FlashWhite(GetComponent<SpriteRenderer>(), 0.17f);


        GameObject.Find("JimmySmashed").GetComponent<DialogueTrigger>().TriggerDialogue(new Vector2(0, 0));
    }
}
