/*
 * Applies the night state and the snapped-branch state when a scene starts, and runs the Cage
 * cutscene that leads to them. Touching ConversationTimer freezes talk, stops Ern flying and fades
 * out with Cutscene as the callback. The cutscene coroutine sets night, puts Ern to sleep, snaps
 * the branch and records the event. It then wakes Ern and starts the Cage4 dialogue with Bob.
 * Night makes scene-specific changes chosen by the active scene's name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Experimental.Rendering.Universal;
using TMPro;
using UnityEngine.Rendering.Universal;

public class SetNight : MonoBehaviour
{
    public GameObject overlay;
    void Start()
    {
        if (GameManager.nightLevel)
        {
            Night();
        }
        // On later loads of Cage the branch is put straight at a fixed local position and angle,
        // with no physics fall.
        if (GameManager.events.Contains("BranchSnapped"))
        {
            if(SceneManager.GetActiveScene().name == "Cage")
            {
                GameObject.Find("snappingBranch").GetComponent<SpriteRenderer>().sprite = GameObject.Find("Erns Nest").GetComponent<ErnsNest>().treeMain;
                GameObject.Find("Erns Nest").GetComponent<SpriteRenderer>().sprite = GameObject.Find("Erns Nest").GetComponent<ErnsNest>().treeBase;
                GameObject.Find("snappingBranch").transform.localPosition = new Vector2(11.1507f, -5.250955f);
                GameObject.Find("snappingBranch").transform.eulerAngles = new Vector3(0, 0, -54.435f);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "ConversationTimer")
        {
            FindObjectOfType<GameManager>().talkFrozen = true;
            GameObject.Find("Ern").GetComponent<PlayerMovement>().DisableFlying();
            FindObjectOfType<FadeToBlack>().StartFade(Cutscene);
        }
    }

    public void Cutscene()
    {
        // The coroutine belongs to this component, so disabling or destroying the component stops
        // it partway.
        StartCoroutine(CutsceneCo());
    }
    public IEnumerator CutsceneCo()
    {
        Night();
        GameObject ern = GameObject.Find("Ern");
        ern.transform.position = new Vector2(-1.787f, 12f);
        // Static holds the sleeping Ern at the placed spot until the branch snaps, when the body
        // is made Dynamic again.
        ern.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        ern.GetComponent<Animator>().Play("sleep");
        yield return new WaitForSeconds(3);

        // Making the branch Dynamic lets it fall under physics. It also swaps to the broken tree
        // sprites.
        GameObject.Find("snappingBranch").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        GameObject.Find("snappingBranch").GetComponent<SpriteRenderer>().sprite = GameObject.Find("Erns Nest").GetComponent<ErnsNest>().treeMain;
        GameObject.Find("Erns Nest").GetComponent<SpriteRenderer>().sprite = GameObject.Find("Erns Nest").GetComponent<ErnsNest>().treeBase;

        // Recording the event lets Start restore the snapped branch whenever Cage is loaded again.
        GameManager.AddEvent("BranchSnapped");

        FindObjectOfType<AudioManager>().Play("BranchSnapping");
        ern.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        ern.GetComponent<Animator>().Play("wake up");
        yield return new WaitForSeconds(0.7f);
        ern.GetComponent<Animator>().Play("idle");
        yield return new WaitForSeconds(1.5f);
        SentConv conv = Lang.GetConv("Cage4");
        FindObjectOfType<GlobalDialogueManager>().StartDialogue(conv, GameObject.Find("Bob"));
        GameObject.Find("Water Glass").GetComponent<Animator>().Play("water glass_up");
        yield return new WaitForSeconds(0.5f);

        GameObject.Find("Water Glass").GetComponent<Animator>().Play("water glass_idle");

        GameObject.Find("Bob").GetComponent<SpriteRenderer>().enabled = true;
        GameObject.Find("Bob").GetComponent<PlayerMovement>().Flip();
    }

    public void Night()
    {
        // The static flag makes Start in later scenes call Night as well.
        GameManager.nightLevel = true;
        if(SceneManager.GetActiveScene().name == "Hangout Spot")
        {
            Destroy(GameObject.Find("TestingQuartersBlock"));
            GameObject.Find("overlaynight").GetComponent<SpriteRenderer>().enabled = true;
            GameObject.Find("Employee").transform.position = new Vector2(-264.25f, 119.06f);
            Destroy(GameObject.Find("EmployeeFollowMeTrigger"));
            // The elevator is moved to its top y and locked.
            GameObject.Find("Elevator").transform.position = new Vector2(GameObject.Find("Elevator").transform.position.x, GameObject.Find("Elevator").GetComponent<Elevator>().top);
            GameObject.Find("Elevator").GetComponent<Elevator>().locked = true;
        }
        if(SceneManager.GetActiveScene().name == "Cage")
        {
            Destroy(GameObject.Find("conv1Trigger"));
            Destroy(GameObject.Find("ConversationTimer"));
            GameObject.Find("CageDoor").GetComponent<CageDoor>().Unlock();
            GameObject.Find("CageDoor").GetComponent<BoxCollider2D>().enabled = true;

            // overlay must be assigned in Cage and The Mush Room. Hangout Spot uses the
            // overlaynight object instead.
            overlay.SetActive(true);
        }
        if(SceneManager.GetActiveScene().name == "The Mush Room")
        {
            overlay.SetActive(true);
        }
    }
}
