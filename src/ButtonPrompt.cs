using UnityEngine;

/// <summary>
/// A shown button prompt.
/// </summary>
public class ButtonPrompt : MonoBehaviour
{
    /// <summary>
    /// Plays the disappear animation, then removes the prompt once it has had a second to play.
    /// </summary>
    public void Out()
    {
        GetComponentInChildren<Animator>().Play("disappear");
        Destroy(gameObject, 1f);
    }
}
