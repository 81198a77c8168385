/*
 * Removes the object once it enters a trigger named DestructionZone, after the coroutine yields
 * once on a zero-second wait.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Destructible : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "DestructionZone")
        {
            StartCoroutine(Breaking());
        }
    }

    IEnumerator Breaking()
    {
        yield return new WaitForSeconds(0);
        Destroy(gameObject);
    }
}
