/*
 * A flower pickup that a character can collect only after the test tube is destroyed. Activate
 * freezes dialogue, fades the music, zooms the camera, enables Mike's collider and starts the
 * coroutine. The coroutine records the grabbed event and completes the quest, raises unlocked
 * hearts to three, refills every character's hearts, shows the ability screen, then restores talk
 * and music before destroying the flower. Start destroys the flower, and deactivates Mike, in any
 * scene load where the event is already recorded.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using System.Linq;

public class LifeFlower : MonoBehaviour
{
    public GameObject abilityScreen;
    public string grabbedEvent;
    public TestTube testTube;

    void Start()
    {
        if (GameManager.events.Contains(grabbedEvent))
        {
            if(GameObject.Find("Mike") != null)
            {
                GameObject.Find("Mike").SetActive(false);
            }
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "character" && testTube.destroyed)
        {
            Activate();
        }
    }
    public void Activate()
    {
        // Disabling the trigger first stops another contact from running Activate again while the
        // sequence plays.
        GetComponent<CircleCollider2D>().enabled = false;
        FindObjectOfType<GameManager>().talkFrozen = true;
        FindObjectOfType<Music>().FadeOut();
        FindObjectOfType<CameraZoomEffect>().StartZoom(2.7f, 1, "PositiveJingle");
        StartCoroutine(Co());
        GameObject.Find("Mike").GetComponent<BoxCollider2D>().enabled = true;
        GameObject.Find("Mike").GetComponent<SpriteRenderer>().flipX = true;
    }
    IEnumerator Co()
    {
        // Characters are gathered once, before any wait, so the same set gets its hearts refilled
        // and its bodies made Dynamic. Every tagged character needs PlayerMovement and
        // Rigidbody2D.
        GameObject[] characters = GameObject.FindGameObjectsWithTag("character");

        // Jumps 8 units straight up over one second, in a single hop of power 1.
        transform.DOJump(new Vector3(transform.position.x, transform.position.y + 8, transform.position.z), 1, 1, 1);

        // The 2.7-second wait equals the first value passed to StartZoom in Activate.
        yield return new WaitForSeconds(2.7f);

        GetComponent<SpriteRenderer>().DOFade(0, 0.5f);
        GameManager.AddEvent(grabbedEvent);
        GameManager.CompletedQuest("Search the Testing Quarters");
        GameManager.heartsUnlocked = 3;

        foreach (GameObject g in characters)
        {
            g.GetComponent<PlayerMovement>().FullHearts(false);
        }

        Instantiate(abilityScreen, GameObject.Find("Canvas").transform);

        foreach (GameObject c in characters)
        {
            c.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }

        yield return new WaitForSeconds(1.5f);

        FindObjectOfType<GameManager>().talkFrozen = false;
        FindObjectOfType<Music>().FadeBackInOldSong();
        yield return new WaitForSeconds(1);
        // The last wait leaves the half-second sprite fade finished well before the object is
        // removed.
        Destroy(gameObject);

    }
}
