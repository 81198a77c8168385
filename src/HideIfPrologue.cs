/*
 * Hides the object in the three home scenes. With onlyShowInChapter4 set, it is also hidden until
 * the "Chapter 4" event is saved. The check runs only at Start, so an event added later in the
 * same scene does not show the object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class HideIfPrologue : MonoBehaviour
{
    public bool onlyShowInChapter4;
    // Start is called before the first frame update
    void Start()
    {
        string scn = SceneManager.GetActiveScene().name;
        if(scn == "Bob's Home" || scn == "Ern's Home" || scn == "Rick's Home")
        {
            gameObject.SetActive(false);
        }
        if(onlyShowInChapter4 == true)
        {
            if (!GameManager.events.Contains("Chapter 4"))
            {
                gameObject.SetActive(false);
            }
        }
    }
}
