using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Full-screen Image that covers the screen: a fade to black or white runs the action while the
/// screen is covered, then fades back; the instant forms cover it at once.
/// </summary>
public class FadeToBlack : MonoBehaviour
{
    public float speed = 2;

    public void StartFade(System.Action action)
    {
        StartCoroutine(Fade(Color.black, action));
    }

    public void StartWhiteFade(System.Action action)
    {
        StartCoroutine(Fade(Color.white, action));
    }

    public void StartInstant(string scene)
    {
        Cover(Color.black, 1);
        SceneManager.LoadScene(scene);
    }

    public void StartInstantFunction(System.Action action)
    {
        Cover(Color.black, 1);
        action();
    }

    IEnumerator Fade(Color color, System.Action action)
    {
        for (float alpha = 0; alpha < 1; alpha += Time.deltaTime * speed)
        {
            Cover(color, alpha);
            yield return null;
        }
        Cover(color, 1);

        action();

        for (float alpha = 1; alpha > 0; alpha -= Time.deltaTime * speed)
        {
            Cover(color, alpha);
            yield return null;
        }
        Cover(color, 0);
    }

    void Cover(Color color, float alpha)
    {
        color.a = alpha;
        GetComponent<Image>().color = color;
    }
}
