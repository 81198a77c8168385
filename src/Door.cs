/*
 * Makes a door whose state is the Animator bool open. Open and Close animate the change, and Open
 * also plays a sound; InstaOpen and InstaClose jump straight to the alreadyOpened or alreadyClosed
 * state. Every call is ignored while stuck is set. Start opens doors marked closes, then applies
 * the saved openEvent and closeEvent, with the close applied last so it wins when both are saved.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    public bool closes;
    [HideInInspector]
    public bool stuck;

    public string openEvent;
    public string closeEvent;

    void Start()
    {
        if (closes)
        {
            InstaOpen();
        }
        if(GameManager.events.Contains(openEvent) && openEvent != "")
        {
            InstaOpen();
        }
        if(GameManager.events.Contains(closeEvent) && closeEvent != "")
        {
            print("Door " + gameObject.name + " contains a closing event! InstClose now...");
            InstaClose();
        }
    }

    public void Close()
    {
        if (!stuck)
        {
            GetComponent<Animator>().SetBool("open", false);
        }
    }

    public void InstaClose()
    {
        if(!stuck)
        {
            GetComponent<Animator>().SetBool("open", false);
            GetComponent<Animator>().Play("alreadyClosed");
        }
    }

    public void Open()
    {
        if(!stuck)
        {
            FindObjectOfType<AudioManager>().Play("OpenMetalDoor");
            GetComponent<Animator>().SetBool("open", true);
        }
    }

    public void InstaOpen()
    {
        if(!stuck)
        {
            GetComponent<Animator>().SetBool("open", true);
            GetComponent<Animator>().Play("alreadyOpened");
        }
    }
}
