/*
 * A breakable switch. When the object named DestructionZone enters its trigger, it plays the
 * switch animation and lever sound. It then either presses its ButtonScript or opens every
 * assigned door and marks it stuck. Finally it removes its own script and BoxCollider2D.
 */
using UnityEngine;

public class PowerCell : MonoBehaviour
{
    public GameObject[] doors;
    public bool useButtonScript;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "DestructionZone")
        {
            Breaking();
        }
    }
    void Breaking()
    {

        GetComponent<Animator>().Play("switch");
        FindObjectOfType<AudioManager>().Play("Lever");
        if (useButtonScript)
        {
            GetComponent<ButtonScript>().isDown = true;
            GetComponent<ButtonScript>().SimulatePressed();
        }
        else
        {
            foreach(GameObject d in doors)
            {
                // Null entries are skipped, so unassigned or destroyed doors don't block the rest.
                if(d != null)
                {
                    d.GetComponent<Door>().Open();
                    d.GetComponent<Door>().stuck = true;
                }
            }
        }

        // Removing the script and collider means the cell can break only once.
        Destroy(GetComponent<PowerCell>());
        Destroy(GetComponent<BoxCollider2D>());


    }
}
