/*
 * Turns a glass case into a one-time pickup that unlocks wall jumping for every character tagged
 * "character". Activate breaks the glass, records grabbedEvent and runs the timed sequence in Co.
 * Start reads the same event, so a case that was already taken loads broken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Experimental.Rendering.Universal;

public class AbilityStation : MonoBehaviour
{
    public Sprite broken;
    public GameObject abilityScreen;
    public Light2D light2D;
    public string grabbedEvent;

    private void Start()
    {
        if(GameManager.events.Contains(grabbedEvent))
        {
            BreakGlass();
        }
    }

    public void BreakGlass()
    {
        // Removing the collider keeps the broken case from being triggered again.
        Destroy(GetComponent<CircleCollider2D>());
        GetComponent<SpriteRenderer>().sprite = broken;
        light2D.enabled = false;
    }

    public void Activate()
    {
        BreakGlass();
        GameObject.FindObjectOfType<AudioManager>().Play("Glass Shatter");
        GameManager.AddEvent(grabbedEvent);     
        
        GameObject.FindObjectOfType<GameManager>().talkFrozen = true;
        GameObject.FindObjectOfType<Music>().FadeOut();
        GameObject.FindObjectOfType<CameraZoomEffect>().StartZoom(2.7f, 1,"PositiveJingle", false);

        GetComponentInChildren<ParticleSystem>().Play();
        StartCoroutine(Co());      
    }

    IEnumerator Co()
    {
        // The array is kept so the same characters that are frozen here are unlocked and made
        // Dynamic again after the wait.
        GameObject[] characters = GameObject.FindGameObjectsWithTag("character");
        foreach (GameObject o in characters)
        {
            o.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }

        // Characters stay Static for these 2.7 seconds, so they cannot move during the effect.
        yield return new WaitForSeconds(2.7f);

        GetComponentInChildren<ParticleSystem>().Stop();

        foreach (GameObject g in characters)
        {            
            g.GetComponent<PlayerMovement>().wallJumpUnlocked = true;            
        }

        Instantiate(abilityScreen, GameObject.Find("Canvas").transform);

        foreach (GameObject c in characters)
        {
            c.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }    

        // Talking and music stay paused for 3 more seconds after characters can move again, about
        // 5.7 seconds after Activate.
        yield return new WaitForSeconds(3);    

        GameObject.FindObjectOfType<GameManager>().talkFrozen = false;
        GameObject.FindObjectOfType<Music>().FadeBackInOldSong();
    }   
}
