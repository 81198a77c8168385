using UnityEngine;

/// <summary>
/// Waits lifetime seconds, then fades alpha by 1 per second and destroys itself.
/// </summary>
public class SlowlyFadeAway : MonoBehaviour
{
    private SpriteRenderer sp;

    public float lifetime = 3f;
    private bool fade;
    // Start is called before the first frame update
    void Start()
    {
        sp = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (!fade)
        {
            lifetime -= Time.deltaTime;

            if (lifetime <= 0)
                fade = true;
        }

        if(fade)
        {
            Color c = sp.color;
            c.a -= Time.deltaTime;
            sp.color = c;

            if(c.a <= 0)
            {
                Destroy(gameObject);
            }
        }
    }
}
