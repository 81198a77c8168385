using UnityEngine;

/// <summary>
/// Takes the item the interacting player carries. Range prompts only a carrying character here.
/// </summary>
public class GarbageCan : MonoBehaviour
{
    public void Interact()
    {
        GetComponent<Range>().playerThatInteracted.GetComponent<PlayerMovement>().Carry(0);
        GetComponent<Range>().DisablePrompt();
    }
}
