/*
 * Runs a teleporter that stays active only once "Chapter 4" is recorded, and deactivates itself in
 * Start otherwise. Range sets playerThatInteracted and invokes Interact. Interact plays the
 * teleport trigger and sound, then brings the two other characters beside it. Bob stops swimming
 * if needed and has his rotation zeroed, and both moved characters flash white.
 */
using UnityEngine;

public class Teleporter : MonoBehaviour
{
    [HideInInspector]
    public GameObject playerThatInteracted;

    void Start()
    {
        if (!GameManager.events.Contains("Chapter 4"))
        {
            gameObject.SetActive(false);
        }
    }

    private void Interact()
    {
        GetComponent<Animator>().SetTrigger("teleport");
        FindObjectOfType<AudioManager>().Play("Teleporter");

        GameObject activePlayer;
        GameObject otherPlayer;

        // The user picks who comes: Bob brings Rick and Ern, Ern brings Bob and Rick, and anyone
        // else brings Ern and Bob.
        if (playerThatInteracted.name == "Bob")
        {
            activePlayer = GameObject.Find("Rick");
            otherPlayer = GameObject.Find("Ern");
        }
        else if (playerThatInteracted.name == "Ern")
        {
            activePlayer = GameObject.Find("Bob");
            otherPlayer = GameObject.Find("Rick");
        }
        else
        {
            activePlayer = GameObject.Find("Ern");
            otherPlayer = GameObject.Find("Bob");
        }

        // The active player lands 5 units left of the teleporter and the other character lands 5
        // units right.
        activePlayer.transform.position = new Vector2(transform.position.x - 5, transform.position.y);
        otherPlayer.transform.position = new Vector2(transform.position.x + 5, transform.position.y);

        if (activePlayer.name == "Bob")
        {
            if(activePlayer.GetComponent<PlayerMovement>().isSwimming)
            {
                activePlayer.GetComponent<PlayerMovement>().StopSwimming();
            }

            // Bob's rotation is reset whether or not he was swimming.
            activePlayer.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        if (otherPlayer.name == "Bob")
        {
            if (otherPlayer.GetComponent<PlayerMovement>().isSwimming)
            {
                otherPlayer.GetComponent<PlayerMovement>().StopSwimming();
            }
            otherPlayer.transform.eulerAngles = new Vector3(0, 0, 0);
        }

        GameManager.FlashWhite(activePlayer.GetComponent<SpriteRenderer>(), 0.1f);
        GameManager.FlashWhite(otherPlayer.GetComponent<SpriteRenderer>(), 0.1f);
    }

}
