/*
 * While started, spawns an obstacle every timerDefault seconds at the spawner's x and a random y
 * between minY and maxY. Each obstacle is destroyed after 20 seconds. Once afterTime reaches zero
 * it calls the method named by afterFunction. CaptureUFO is one such method: it stops spawning,
 * freezes talk, makes the player unable to die, fades the music, removes the Spaceship shooter and
 * plays the capture animation. Seven seconds later it plays a cannon shot and switches to Rick's
 * Home.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
    public float minY;
    public float maxY;
    public GameObject obstaclePrefab;
    public GameObject obstaclePrefab2;
    public float timerDefault;
    float timer;
    public bool started;
    public float afterTime;
    public string afterFunction;
    void Update()
    {
        if (started)
        {
            afterTime -= Time.deltaTime;
            timer -= Time.deltaTime;
            // timer starts at 0, so the first obstacle appears on the first started frame.
            if(timer <= 0)
            {
                Destroy(Instantiate(obstaclePrefab, new Vector2(transform.position.x, Random.Range(minY, maxY)), transform.rotation), 20);
                timer = timerDefault;
            }

            if (afterTime <= 0)
            {
                if (afterFunction != "")
                {
                    // This runs on every started frame once afterTime is at or below zero.
                    // CaptureUFO clears started, which ends the repeats.
                    Invoke(afterFunction, 0);
                }
            }
        }
    }

    public void CaptureUFO()
    {
        started = false;
        FindObjectOfType<GameManager>().talkFrozen = true;
        FindObjectOfType<PlayerMovement>().cantDie = true;
        FindObjectOfType<Music>().FadeOut();
        GameObject.Find("Ern").GetComponent<Animator>().SetBool("flyScared", true);
        Destroy(GameObject.Find("SpaceshipTilemap").GetComponent<Spaceship>());
        GameObject.Find("CaptureUFO").GetComponent<Animator>().Play("in");
        StartCoroutine(CaptureUFOCo());
    }
    public IEnumerator CaptureUFOCo()
    {
        yield return new WaitForSeconds(7);
        FindObjectOfType<AudioManager>().Play("CannonShot");
        FindObjectOfType<FadeToBlack>().StartInstant("Rick's Home");
    }
}
