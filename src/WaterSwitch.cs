/*
 * Lever hit by a DestructionZone that stops the water flow, makes the pipe solid, starts dialogue,
 * and plays the switch animation and sound.
 */
using UnityEngine;

public class WaterSwitch : MonoBehaviour
{    
    public bool off = false;
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "DestructionZone")
        {
            off = true;
            GameObject.Find("Pipe").GetComponent<BoxCollider2D>().enabled = true;
            GameObject.Find("Water Flow").GetComponent<Animator>().Play("stop");

            SentConv conv = Lang.GetConv("ErnExperiment3");
            GameObject.FindObjectOfType<GlobalDialogueManager>().StartDialogue(conv, GameObject.Find("Bob"));

            GetComponent<Animator>().Play("switch");
            GameObject.FindObjectOfType<AudioManager>().Play("Lever");

            // Removing its collider makes the switch fire only once.
            Destroy(GetComponent<BoxCollider2D>());
          

        }
    }

}
