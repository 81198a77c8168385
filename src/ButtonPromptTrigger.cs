/*
 * Counts characters inside the trigger so that one prompt exists while any is there: the first
 * entry instantiates it promptHeight above, and the last exit plays ButtonPrompt.Out and forgets
 * it.
 */
using UnityEngine;

/// <summary>
/// Shows its prompt, promptHeight above it, while a character is in its trigger.
/// </summary>
public class ButtonPromptTrigger : MonoBehaviour
{
    public GameObject prompt;
    public float promptHeight;

    [HideInInspector]
    public GameObject prePrompt;

    /// <summary>
    /// A count rather than a flag, so one character leaving while another stays keeps the prompt.
    /// </summary>
    int charactersInside;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            charactersInside++;
            if (prePrompt == null)
            {
                prePrompt = Instantiate(prompt, new Vector2(transform.position.x, transform.position.y + promptHeight), new Quaternion());
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character")
        {
            charactersInside--;
            if (charactersInside == 0 && prePrompt != null)
            {
                prePrompt.GetComponent<ButtonPrompt>().Out();
                prePrompt = null;
            }
        }
    }
}
