/*
 * Runs a chase. The chaser moves right and stays about 32 to 33 units behind the camera holder
 * while spinning its wheel. Between x 902.25 and 1500 its hand swipes along a random lane, first
 * after 3 s and then every 5 s. Past x 1629 it stops, starts explosions, freezes talk and fades
 * the music; 1.5 s later a white fade ends in Dissapear, which saves BeatJimmyChase, unfreezes
 * talk, moves Korp past the end, stops the explosions and destroys the chaser.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class JimmyChase : MonoBehaviour
{
    public Rigidbody2D rb;
    public Transform cam;
    public Transform hand;

    public GameObject wheel;

    public bool off;

    public GameObject constructionTape;

    // Start is called before the first frame update
    void Start()
    {
        cam = GameObject.Find("CameraHolder").transform;
        FindObjectOfType<Music>().Play("Jimmy Chase");
    }

    private void FixedUpdate()
    {
        if (!off)
        {
            // More than 33 units behind the camera it catches up, and within 32 it slows down;
            // inside the one-unit band the last velocity is kept. In FixedUpdate, Time.deltaTime
            // is the fixed step, so at the default 0.02 s this gives 50 × 28.8 × 0.02 = 28.8 and
            // 25 × 28.8 × 0.02 = 14.4 units per second.
            if (transform.position.x < cam.position.x - 33)
            {
                rb.velocity = new Vector2(50 * 28.8f * Time.deltaTime, 0);
            }
            if (transform.position.x > cam.position.x - 32)
            {
                rb.velocity = new Vector2(25 * 28.8f * Time.deltaTime, 0);
            }

        }
    }

    float timer = 3;
    void Update()
    {
        if (!off)
        {
            // Spins the wheel clockwise at 300 degrees per second.
            wheel.transform.Rotate(Vector3.back * Time.deltaTime * 300);
            if (transform.position.x > 902.25f && transform.position.x < 1500)
            {
                // The timer counts down only inside the attack stretch, so the first swipe comes 3
                // s after entering it.
                timer -= Time.deltaTime;
                if(timer <= 0)
                {
                    // One swipe takes 0.5 + 1 + 1.7 s before its final 1 s return move, 4.2 s in
                    // all, so it finishes before the next one starts 5 s later.
                    StartCoroutine(HandAttack());
                    timer = 5;
                }
            }
            if(transform.position.x > 1629)
            {
                //Ended!

                StopCoroutine(HandAttack());
                // Killing the hand's tweens and disabling its collider stop any swipe in progress
                // and keep it from hitting anything afterwards.
                hand.DOKill();

                hand.gameObject.GetComponent<CapsuleCollider2D>().enabled = false;

                GameObject.Find("ExplosionGenerator").GetComponent<ExplosionGenerator>().StartCoroutine(GameObject.Find("ExplosionGenerator").GetComponent<ExplosionGenerator>().Generate());
                GameManager.GetInstance().talkFrozen = true;

                Invoke("StartDissapear", 1.5f);

                rb.velocity = Vector2.zero;

                // Setting off skips this whole block and FixedUpdate from now on, so the ending
                // runs only once.
                off = true;
                FindObjectOfType<Music>().FadeOut();

            }

        }

    }

    IEnumerator HandAttack()
    {
        // Integer Random.Range excludes the upper bound, so lane is 1 or 2: the low or the high
        // lane.
        int lane = Random.Range(1, 3);

        float posY = 0;

        if(lane == 1)
        {
            posY = -17.5f;
        }
        if(lane == 2)
        {
            posY = 11.75f;
        }

        // The hand moves to its lane at x 5.625 in 0.5 s, shakes for 0.5 s, sweeps to x 52.5 over
        // 1 s, and after 1.7 s returns to its rest point (2.125, -8.625).
        hand.DOLocalMove(new Vector2(5.625f, posY), 0.5f);
        yield return new WaitForSeconds(0.5f);
        hand.DOShakePosition(0.5f, 1, 10, 90, false, true);
        yield return new WaitForSeconds(1f);
        hand.DOLocalMove(new Vector2(52.5f, posY), 1f);
        yield return new WaitForSeconds(1.7f);
        hand.DOLocalMove(new Vector2(2.125f, -8.625f), 1F);
    }
    void StartDissapear()
    {
        // Passes Dissapear to StartWhiteFade as its callback.
        FindObjectOfType<FadeToBlack>().StartWhiteFade(Dissapear);
    }
    void Dissapear()
    {
        constructionTape.SetActive(true);

        GameManager.AddEvent("BeatJimmyChase");
        GameManager.GetInstance().talkFrozen = false;
        // Moves Korp to x 1652.625, past the end line at 1629, and keeps its height.
        GameObject.Find("Korp").transform.position = new Vector2(1652.625f, GameObject.Find("Korp").transform.position.y);

        GameObject.Find("ExplosionGenerator").GetComponent<ExplosionGenerator>().StopAllCoroutines();
        Destroy(gameObject);
    }
}
