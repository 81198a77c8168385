/*
 * DoIt clears GameManager.lastCharacter, yields once, stops the music, plays a cannon shot and
 * fades out instantly. The fade's callback loads Chapter 1. DoIt runs only when started as a
 * coroutine.
 */
using System.Collections;
using UnityEngine;

public class UfoScene : MonoBehaviour
{
    public IEnumerator DoIt()
    {
        GameManager.lastCharacter = null;
        yield return new WaitForSeconds(0);
        FindObjectOfType<Music>().StopMusic();
        FindObjectOfType<AudioManager>().Play("CannonShot");
        FindObjectOfType<FadeToBlack>().StartInstantFunction(LoadChapter1Intro);
    }
    public void LoadChapter1Intro()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Chapter 1");
    }
}
