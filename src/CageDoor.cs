/*
 * Makes a level-exit door that can be locked and unlocked, and interacting with it calls
 * SwitchLevel.Switch on the same object. Unlocking swaps in the unlocked sprite, or for an
 * industrialDoor recolours its Red and Green children, and enables the BoxCollider2D; locking
 * reverses both. Industrial doors also set the Animator's open flag from EnteredRange and
 * ExitedRange, and have two methods that play their open and close sounds.
 */
using UnityEngine;

public class CageDoor : MonoBehaviour
{
    public bool startUnlocked;
    public Sprite locked;
    public Sprite unlocked;

    public bool industrialDoor;

    public Color green;
    public Color red;
    public Color grey;

    void Start()
    {
        // Doors that do not start unlocked keep the sprite and collider state set in the scene.
        if (startUnlocked)
        {
            Unlock();
        }
    }
    public void Interact()
    {
        Open();
    }

    public void Open()
    {
        GetComponent<SwitchLevel>().Switch();
    }

    public void Unlock()
    {
        if (industrialDoor)
        {
            transform.Find("Red").GetComponent<SpriteRenderer>().color = grey;
            transform.Find("Green").GetComponent<SpriteRenderer>().color = green;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = unlocked;
        }
        // The collider is enabled only while the door is unlocked, and Lock turns it off again.
        GetComponent<BoxCollider2D>().enabled = true;
    }

    public void Lock()
    {
        if (industrialDoor)
        {
            transform.Find("Green").GetComponent<SpriteRenderer>().color = grey;
            transform.Find("Red").GetComponent<SpriteRenderer>().color = red;
        }
        else
        {
            GetComponent<SpriteRenderer>().sprite = locked;
        }
        GetComponent<BoxCollider2D>().enabled = false;
    }

    public void IndustrialDoorOpenSound()
    {
        FindObjectOfType<AudioManager>().Play("IndustrialDoorOpen");
    }

    public void IndustrialDoorCloseSound()
    {
        FindObjectOfType<AudioManager>().Play("IndustrialDoorClose");
    }

    public void EnteredRange()
    {
        if (industrialDoor)
        {
            GetComponent<Animator>().SetBool("open", true);
        }
    }

    public void ExitedRange()
    {
        if (industrialDoor)
        {
            GetComponent<Animator>().SetBool("open", false);
        }
    }
}
