/*
 * Tracks which characters are near an interactable and shows an input prompt. EnteredRange and
 * ExitedRange add and remove objects in gosInRange. The first non-bot to arrive spawns the
 * controller or keyboard prompt prefab above the object. When the prompt is closed, it plays
 * "disappear" and is destroyed a second later. No prompt opens while a ControlPhone has a
 * controlling player, and a GarbageCan prompts only a character that is carrying something.
 * Interact stores who acted and invokes Interact on the component named in component. DisableRange
 * closes the prompt and blocks later prompts and interaction.
 */
using System.Collections.Generic;
using UnityEngine;

public class Range : MonoBehaviour
{
    [HideInInspector]
    public List<GameObject> gosInRange;

    public string component;
    public float promptHeight;

    public GameObject controllerPrompt;
    public GameObject keyboardPrompt;
    private bool promptActive;
    private GameObject prevPrompt;

    [HideInInspector]
    public GameObject playerThatInteracted;

    private bool disabled;
    public bool dontCheck;

    private void Awake()
    {
        gosInRange = new List<GameObject>();
    }

    public void Prompt()
    {
        if (GameManager.controller)
        {
            if (controllerPrompt != null)
            {
                // promptHeight lifts the prompt above the object; prevPrompt keeps the instance so
                // DisablePrompt can remove it.
                prevPrompt = Instantiate(controllerPrompt, new Vector2(transform.position.x, transform.position.y + promptHeight), new Quaternion());
            }
        }
        else
        {
            if(keyboardPrompt != null)
                prevPrompt = Instantiate(keyboardPrompt, new Vector2(transform.position.x, transform.position.y + promptHeight), new Quaternion());
        }

        // This is set even when no prefab was spawned, so no new prompt is tried until
        // DisablePrompt runs.
        promptActive = true;

        if (GetComponent<CageDoor>() != null)
        {
            GetComponent<CageDoor>().EnteredRange();
        }
    }

    public void DisablePrompt()
    {
        if (prevPrompt != null)
        {
            prevPrompt.GetComponentInChildren<Animator>().Play("disappear");
        }

        promptActive = false;

        // The one-second delay lets "disappear" play before the prompt is removed.
        if(prevPrompt != null)
            Destroy(prevPrompt, 1f);

        if (GetComponent<CageDoor>() != null)
        {
            GetComponent<CageDoor>().ExitedRange();
        }
    }

    public void EnteredRange(GameObject g)
    {
        gosInRange.Add(g);

        // promptActive keeps a second arriving character from spawning another prompt.
        if (gosInRange.Count > 0 && promptActive == false)
        {
            // Every object passed in needs a PlayerMovement component, or this line throws.
            if (g.GetComponent<PlayerMovement>().isBot == false && !disabled)
            {
                bool controlled = false;

                if(GetComponent<ControlPhone>() != null && GetComponent<ControlPhone>().currentControllingPlayer != null)
                {
                    controlled = true;
                }

                if(!controlled)
                {
                    if (GetComponent<GarbageCan>() != null)
                    {
                        if(g.GetComponent<PlayerMovement>().carrying != 0)
                        {
                            Prompt();
                        }
                    }
                    else
                    {
                        Prompt();
                    }
                }
            }
        }
    }

    public void ExitedRange(GameObject g)
    {
        gosInRange.Remove(g);

        if (gosInRange.Count == 0 && promptActive == true && !disabled)
        {
            bool controlled = false;

            if (GetComponent<ControlPhone>() != null && GetComponent<ControlPhone>().currentControllingPlayer != null)
            {
                controlled = true;
            }

            if (!controlled)
            {
                if (GetComponent<GarbageCan>() != null)
                {
                    if (g.GetComponent<PlayerMovement>().carrying != 0)
                    {
                        DisablePrompt();
                    }
                }
                else
                {
                    DisablePrompt();
                }
            }
        }

        // This runs after every exit, so a non-bot still in range reopens a closed prompt, and a
        // list holding only bots closes it.
        CheckCharacters();
    }

    public void CheckCharacters()
    {
        // dontCheck turns this recheck off completely.
        if (dontCheck)
            return;

        if (!disabled)
        {
            foreach (GameObject g in gosInRange)
            {
                // A non-bot in range keeps the prompt, opening it if it is closed; if none is found
                // the prompt is closed.
                if (g.GetComponent<PlayerMovement>().isBot == false)
                {
                    if (promptActive == false)
                        Prompt();
                    return;
                }
            }

            DisablePrompt();
        }
    }

    public void Interact(GameObject who)
    {
        // A disabled range, or talkFrozen on the GameManager instance, blocks interaction.
        if (disabled || GameManager.GetInstance().talkFrozen)
            return;

        playerThatInteracted = who;

        // The Teleporter reads the acting player from its own field, so the player is copied there
        // before the invoke.
        if (component == "Teleporter")
            GetComponent<Teleporter>().playerThatInteracted = playerThatInteracted;

        (GetComponent(component) as MonoBehaviour).Invoke("Interact", 0f);
    }

    public void DisableRange()
    {
        disabled = true;
        DisablePrompt();
    }
}
