/*
 * Pushes the body right at a speed set by how far it trails the camera, and stops it at x 782.11.
 */
using UnityEngine;

public class QPieChase : MonoBehaviour
{
    bool fastmove;
    public Transform cam;
    public Rigidbody2D rb;
    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("CameraHolder").transform;
    }
    void FixedUpdate()
    {
        if (transform.position.x < 782.11F)
        {
            if (transform.position.x < cam.position.x - 33)
            {
                // Time.deltaTime inside FixedUpdate is the fixed timestep. At 0.02 this gives 28.8
                // units per second when more than 33 units behind the camera, and 20.16 otherwise.
                rb.velocity = new Vector2((720 * Time.deltaTime) * 2, 0);
            }

            // Between 33 and 32 units behind, neither branch runs, so the previous velocity is
            // kept.
            if (transform.position.x > cam.position.x - 32)
            {
                rb.velocity = new Vector2((720 * Time.deltaTime) * 1.4F, 0);
            }
        }
        else
        {
            rb.velocity = new Vector2(0, 0);
        }

    }
}
