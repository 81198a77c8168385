/*
 * Makes a cheese that an object named Mews collects by touching it. Collecting records the Cheese
 * event, reveals secretFruit with its appearfrombelow animation, fades and removes the cheese over
 * one second, and rewrites the first five lines of the Scream component on ScreamCanvas. When the
 * event is already saved, Start does the reveal and the text change at once and then destroys the
 * cheese.
 */
using UnityEngine;
using DG.Tweening;

public class Cheese : MonoBehaviour
{
    public GameObject secretFruit;

    void Start()
    {
        // Writing indices 0 to 4 requires the screams collection to hold at least five entries.
        if (GameManager.events.Contains("Cheese"))
        {
            secretFruit.SetActive(true);
            secretFruit.GetComponent<Animator>().Play("appearfrombelow");

            var screamScript = GameObject.Find("ScreamCanvas").GetComponent<Scream>();
            screamScript.screams[0] = "GOT CHEESE";
            screamScript.screams[1] = "ACTUALLY GOT CHEESE";
            screamScript.screams[2] = "WAOW THANX";
            screamScript.screams[3] = "HAVE FRUIT";
            screamScript.screams[4] = "AAAAAAAAAH";

            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D (Collider2D collision)
    {
        if (collision.gameObject.name == "Mews")
        {
            GameManager.AddEvent("Cheese");
            secretFruit.SetActive(true);
            secretFruit.GetComponent<Animator>().Play("appearfrombelow");

            GetComponent<SpriteRenderer>().DOFade(0, 1);
            GetComponent<BoxCollider2D>().enabled = false;
            // Turning off the collider and freezing the body stop the cheese from triggering again
            // or moving during its one-second fade.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;

            Destroy(gameObject, 1);

            var screamScript = GameObject.Find("ScreamCanvas").GetComponent<Scream>();
            screamScript.screams[0] = "GOT CHEESE";
            screamScript.screams[1] = "ACTUALLY GOT CHEESE";
            screamScript.screams[2] = "WAOW THANX";
            screamScript.screams[3] = "HAVE FRUIT";
            screamScript.screams[4] = "AAAAAAAAAH";
        }
    }
}
