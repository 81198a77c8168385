using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Guarding light with a trigger that hurts characters; a button can switch both off and on.
/// </summary>
public class Sentry : MonoBehaviour
{
    public Light2D light2D;
    public Collider2D hurtTrigger;

    public void Enable()
    {
        light2D.enabled = true;
        hurtTrigger.enabled = true;
    }

    public void Disable()
    {
        light2D.enabled = false;
        hurtTrigger.enabled = false;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            collision.GetComponent<PlayerMovement>().Hurt();
        }
    }
}
