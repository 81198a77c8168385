/*
 * Phone that switches a player between moving normally and remote-controlling Mike. Each
 * interaction flips the player's control state and swaps the Range prompts between talk and stop.
 * Until the controlling player stops, currentControllingPlayer keeps other players from taking
 * over.
 */
using UnityEngine;

public class ControlPhone : MonoBehaviour
{
    public GameObject talkPromptKeyboard;
    public GameObject talkPromptController;

    public GameObject stopPromptKeyboard;
    public GameObject stopPromptController;

    public GameObject currentControllingPlayer;

    /// <summary>
    /// When set, the next Interact call is ignored and the flag clears itself.
    /// </summary>
    public bool dontRegisterNextClick = false;

    public void Interact()
    {
        if(!dontRegisterNextClick)
        {               
            // Only the player already in control can toggle, or anyone when nobody is in control.
            if (GetComponent<Range>().playerThatInteracted == currentControllingPlayer || currentControllingPlayer == null)
            {
                // The introduction dialogue runs once, the first time the phone is used while its
                // trigger object exists.
                if (!GameManager.events.Contains("SeenControlPhoneScene") && GameObject.Find("ControlPhoneTrigger") != null)
                {
                    GameObject.Find("ControlPhoneTrigger").GetComponent<DialogueTrigger>().TriggerDialogue(GameObject.Find("Bob").transform.position);
                    GameManager.AddEvent("SeenControlPhoneScene");
                }

                if (!GetComponent<Range>().playerThatInteracted.GetComponent<PlayerMovement>().controllingMike)
                {
                    currentControllingPlayer = GetComponent<Range>().playerThatInteracted;
                    // The old prompt is disabled before the prompt objects are swapped, and then
                    // the new one is shown.
                    GetComponent<Range>().DisablePrompt();
                    GetComponent<Range>().keyboardPrompt = stopPromptKeyboard;
                    GetComponent<Range>().controllerPrompt = stopPromptController;
                    GetComponent<Range>().Prompt();
                    GetComponent<Range>().playerThatInteracted.GetComponent<PlayerMovement>().StartControllingMike();
                }
                else
                {
                    currentControllingPlayer = null;
                    GetComponent<Range>().DisablePrompt();
                    GetComponent<Range>().keyboardPrompt = talkPromptKeyboard;
                    GetComponent<Range>().controllerPrompt = talkPromptController;
                    GetComponent<Range>().Prompt();
                    GetComponent<Range>().playerThatInteracted.GetComponent<PlayerMovement>().StopControllingMike();
                }
            }          
        } 
        
        dontRegisterNextClick = false;
    }
}
