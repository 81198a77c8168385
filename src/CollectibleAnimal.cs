/*
 * Rescuable animal that the player collects by touching it once the RescueMissionStarted event
 * exists. Start hides animals whose id is already collected and adds a glitter marker. The trigger
 * hands off to CollectCo, which records the id, plays a four-second freeze with jingle, zoom and
 * shine, then restores the player's animation and fades the animal out. The collection that brings
 * the count to 20 completes the rescue quest and starts the next one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CollectibleAnimal : MonoBehaviour
{
    public int id;
    public GameObject glitterPrefab;
    GameObject previousGlitter = null;    

    public TestTube testTube;
   
    public void SpawnGlitter()
    {
        // CollectCo stops this glitter later, if it was spawned.
        previousGlitter = Instantiate(glitterPrefab, transform.position, new Quaternion());
    }

    private void Start()
    {
        // Collected animals are switched off instead of destroyed, and the early return keeps
        // glitter from spawning.
        if (GameManager.collectedAnimals.Contains(id))
        {
            gameObject.SetActive(false);
            return;
        }

        if (GameManager.events.Contains("RescueMissionStarted") && glitterPrefab != null)
        {
            SpawnGlitter();
        }
    }
                     
    private void OnTriggerEnter2D(Collider2D collision)
    {       
        if (collision.gameObject.tag == "character")
        { 
            if(GameManager.events.Contains("RescueMissionStarted"))
            {                         
                bool overridden = false;

                // A test tube that still stands blocks collection; with no tube assigned, the
                // animal is free to take.
                if (testTube != null && testTube.destroyed == false)
                {
                    overridden = true;
                }

                if (!overridden)
                    Collect(collision.gameObject);           
            }
        }        
    }

    public void Collect(GameObject player)
    {
        StartCoroutine(CollectCo(player));
    }

    IEnumerator CollectCo(GameObject player)
    {
        // No glitter was spawned if glitterPrefab is unset or the mission started after Start.
        if (previousGlitter != null)
            previousGlitter.GetComponent<ParticleSystem>().Stop();

        // Removing the collider first keeps further trigger contacts from starting CollectCo
        // again.
        Destroy(GetComponent<CircleCollider2D>());
        
        GameManager.CollectedAnimal(id);

        // The swimming check picks the matching collect pose, and the same check after the wait
        // picks water or idle to return to.
        if (player.GetComponent<PlayerMovement>().isSwimming)
        {
            player.GetComponent<Animator>().Play("collect animal swimming");
        }
        else
        {
            player.GetComponent<Animator>().Play("collect animal");
        }

        GameObject textObject = Instantiate(GameManager.GetInstance().collectAnimalTextPrefab, GameManager.GetCanvas().transform);
        Destroy(textObject, 7);
      
        GameObject shine = Instantiate(GameManager.GetInstance().collectibleAnimalShine, transform);
        shine.transform.localPosition = new Vector3(0, 0, 0);
        shine.GetComponent<Rigidbody2D>().angularVelocity = 130;

        shine.GetComponent<SpriteRenderer>().DOFade(0.56f, 0.7f);

        GameObject.FindObjectOfType<CameraZoomEffect>().StartZoom(3.7f, 2, "", false);

        // Making the body Static stops physics from fighting the DOJump tween below.
        if (GetComponent<Rigidbody2D>() != null)
        {
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }

        GameObject.FindObjectOfType<Music>().FadeOut();
        GameObject.FindObjectOfType<AudioManager>().Play("PositiveJingle");
        GameManager.GetInstance().talkFrozen = true;
        GetComponent<SpriteRenderer>().sortingLayerName = "Default";

        // Jumps 8 units up in a single hop lasting one second, while the rest of the four-second
        // wait keeps talk frozen.
        transform.DOJump(new Vector3(transform.position.x, transform.position.y + 8, transform.position.z), 1f, 1, 1);

        yield return new WaitForSeconds(4);

        GameManager.GetInstance().talkFrozen = false;
        GameObject.FindObjectOfType<Music>().FadeBackInOldSong();

        if (player.GetComponent<PlayerMovement>().isSwimming)
        {
            player.GetComponent<Animator>().Play("water");
        }
        else
        {
            player.GetComponent<Animator>().Play("idle");
        }

        GetComponent<SpriteRenderer>().DOFade(0, 0.3f);
        shine.GetComponent<SpriteRenderer>().DOFade(0, 0.2f);
        Destroy(gameObject, 1f);

        // The check is for exactly 20, so the quests change only on the collection that brings the
        // count to 20.
        if (GameManager.collectedAnimals.Count == 20)
        {
            GameManager.CompletedQuest("Rescue 20 animals");
            GameManager.StartedQuest("Get back to Groda");       
        }    
    }
}
