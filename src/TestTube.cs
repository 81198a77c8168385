/*
 * Breaks a glass tube when it enters a trigger named "DestructionZone" or when Break is called.
 * Breaking plays a shatter sound, stops its particles, throws its prepared pieces and shows the
 * broken sprite.
 */
using UnityEngine;

public class TestTube : MonoBehaviour
{
    public bool destroyed;

    public GameObject[] pieces;

    public Sprite broken;

    public ParticleSystem ps;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "DestructionZone" && !destroyed)
        {
            Break();
        }
    }

    public void Break()
    {
        // Set first so the trigger won't break the tube again; a direct Break call doesn't check
        // this flag.
        destroyed = true;

        FindObjectOfType<AudioManager>().Play("Glass Shatter");

        ps.Stop();

        foreach (GameObject g in pieces)
        {
            g.SetActive(true);
            // Each piece gets a random velocity and a whole-second lifetime of 1 to 3 before
            // SlowlyFadeAway starts fading it.
            g.GetComponent<Rigidbody2D>().velocity = new Vector2(Random.Range(20, -20), Random.Range(20, -20));
            g.GetComponent<SlowlyFadeAway>().lifetime = Random.Range(1, 4);
        }

        GetComponent<SpriteRenderer>().sprite = broken;
    }
}
