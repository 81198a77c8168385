using System.Collections;
using UnityEngine;
using TMPro;

/// <summary>
/// Shows a conversation's sentences one after another in its text, above the speaker, three seconds
/// each, then clears the text and releases talk. A new conversation replaces the one showing.
/// </summary>
public class GlobalDialogueManager : MonoBehaviour
{
    public void StartDialogue(SentConv conv, GameObject speaker)
    {
        StartDialogue(conv, speaker.transform.position);
    }

    public void StartDialogue(SentConv conv, Vector2 position)
    {
        StopAllCoroutines();
        StartCoroutine(Show(conv, position));
    }

    IEnumerator Show(SentConv conv, Vector2 position)
    {
        TextMeshProUGUI text = GetComponentInChildren<TextMeshProUGUI>();
        text.transform.position = position + Vector2.up * 6;
        foreach (string sentence in conv.sentences)
        {
            text.text = sentence;
            yield return new WaitForSeconds(3);
        }
        text.text = "";
        GameManager.GetInstance().talkFrozen = false;
    }
}
