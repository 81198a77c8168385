/*
 * Acts as a light-activated button. While an object named "Rednose" stays in the trigger and a ray
 * toward its parent first hits something tagged "character", the sprite turns red and the sibling
 * ButtonScript is set down and pressed. When "Rednose" leaves, the sprite turns white and the
 * button is released. The lit flag makes each change happen once per entry and exit.
 */
using UnityEngine;

public class LightSensor : MonoBehaviour
{
    public LayerMask layerMask;

    public SpriteRenderer sprite;
    public bool lit = false;

    private void OnTriggerStay2D(Collider2D collision)
    {
        // The sight check uses the parent of the "Rednose" object, so that object must have a
        // parent.
        if (collision.gameObject.name == "Rednose" && CheckPlayerSight(collision.gameObject.transform.parent.gameObject))
        {
            if (!lit)
            {
                sprite.color = Color.red;            
                GetComponent<ButtonScript>().isDown = true;
                GetComponent<ButtonScript>().SimulatePressed();
                lit = true;
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving turns the sensor off without any sight check.
        if (collision.gameObject.name == "Rednose")
        {
            if (lit)
            {
                sprite.color = Color.white;
                GetComponent<ButtonScript>().isDown = false;
                GetComponent<ButtonScript>().SimulatePressed();
                lit = false;
            }
        }
    }

    private bool CheckPlayerSight(GameObject col)
    {
        Vector3 pos = transform.position;
        Vector3 dir = (col.transform.position - transform.position).normalized;
        float dist = 30f;

        Debug.DrawRay(pos, dir * dist, Color.red);

        // The layer mask decides what the ray can hit; the first hit within 30 units must be
        // tagged "character", or sight fails.
        RaycastHit2D hit = Physics2D.Raycast(pos, dir, dist, layerMask);

        if (hit.collider != null)
        {
            if (hit.collider.gameObject.tag == "character")
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        return false;  
    }
}
