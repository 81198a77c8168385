using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads level behind a fade to black.
/// </summary>
public class SwitchLevel : MonoBehaviour
{
    public string level;

    public void Switch()
    {
        FindObjectOfType<FadeToBlack>().StartFade(Load);
    }

    void Load()
    {
        SceneManager.LoadScene(level);
    }
}
