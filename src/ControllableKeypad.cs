/*
 * Keypad that Mike presses by standing on it: entering the trigger holds the attached button down,
 * leaving releases it, and each change plays a sound.
 */
using UnityEngine;

public class ControllableKeypad : MonoBehaviour
{    
    ButtonScript buttonScript;
    GameObject mike;
    
    public bool on = false;

    // Start is called before the first frame update
    void Start()
    {
        // Both references are cached once, and On and Off rely on buttonScript being set here.
        buttonScript = GetComponent<ButtonScript>();
        mike = GameObject.Find("Mike");
    }

    public void On()
    {
        GameObject.FindObjectOfType<AudioManager>().Play("MikeKeypadEnter");
        on = true;
        buttonScript.isDown = true;
        buttonScript.SimulatePressed();
    }

    public void Off()
    {
        GameObject.FindObjectOfType<AudioManager>().Play("MikeKeypadExit");
        on = false;
        buttonScript.isDown = false;
        buttonScript.SimulatePressed();
    }

    private void Interact()
    {

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an object named exactly Mike counts, so other characters pass over without effect.
        if (collision.gameObject.name == "Mike")
        {
            On();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Mike")
        {
            Off();
        }
    }
}
