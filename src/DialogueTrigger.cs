using UnityEngine;

/// <summary>
/// Holds the id of a conversation that the scene's scripts start at a position they choose.
/// </summary>
public class DialogueTrigger : MonoBehaviour
{
    public string conversation;

    public void TriggerDialogue(Vector2 position)
    {
        FindObjectOfType<GlobalDialogueManager>().StartDialogue(Lang.GetConv(conversation), position);
    }
}
