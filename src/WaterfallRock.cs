/*
 * Rock that rises at 3 units per second while activated. Restart hides it, disables its collider
 * and returns it to its starting point.
 */
using UnityEngine;

public class WaterfallRock : MonoBehaviour
{
    public bool activated = false;
    Vector2 originPos;

    public SpriteRenderer sp;
    public CircleCollider2D c;

    private void Start()
    {
        originPos = transform.position;
        Restart();
    }

    void Update()
    {
        if (activated)
        {
            transform.position += new Vector3(0, Time.deltaTime * 3, 0);
        }
    }

    public void Restart()
    {
        activated = false;
        // originPos is a Vector2, so z is reset to 0 here.
        transform.position = originPos;
        sp.enabled = false;
        c.enabled = false;
    }

    public void Activate()
    {
        activated = true;       
        sp.enabled = true;
        c.enabled = true;
    }
}
