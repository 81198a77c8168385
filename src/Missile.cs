/*
 * A homing missile aimed at the object GameManager.GetErn returns. It turns toward it at up to 100
 * degrees per second and moves at 10 units per second. It explodes when it touches a character,
 * hurting that character, or after 4 seconds of flight.
 */
using UnityEngine;
using DG.Tweening;

public class Missile : MonoBehaviour
{
    public GameObject explosion;

    Transform target;
    float timer = 4;
    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        target = GameManager.GetErn().transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            Vector3 difference = target.transform.position - transform.position;
            float rotationZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            // The 180-degree offset pairs with moving along -Vector2.right, so the missile's local
            // left side is the part turned toward the target.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, 0f, rotationZ + 180), Time.deltaTime * 100);

            transform.Translate(-Vector2.right * Time.deltaTime * 10);
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Explode();
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            if (!dead)
            {
                collision.gameObject.GetComponent<PlayerMovement>().Hurt();
                Explode();
            }
        }
    }
    void Explode()
    {
        // The fade and the explosion start together. The missile object itself stays for one more
        // second.
        GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
        GameObject newExplosion = Instantiate(explosion, transform.position, Quaternion.identity);
        newExplosion.SetActive(true);
        Destroy(newExplosion, 1);
        // dead stops steering, the timer and any further hits during the second before the missile
        // is destroyed.
        dead = true;

        Destroy(gameObject, 1);

    }
}
