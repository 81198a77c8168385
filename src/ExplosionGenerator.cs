/*
 * Coroutine that spawns an explosion at a random point in the topLeft to bottomRight box every 0.1
 * seconds without end. Each explosion is removed after one second, so about ten exist at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosionGenerator : MonoBehaviour
{
    public GameObject explosionPre;
    public Vector2 topLeft;
    public Vector2 bottomRight;

    public IEnumerator Generate()
    {
        while(true)
        {
            GameObject g = Instantiate(explosionPre, new Vector2(Random.Range(topLeft.x, bottomRight.x), Random.Range(topLeft.y, bottomRight.y)), new Quaternion());
            g.SetActive(true);
            Destroy(g, 1);
            yield return new WaitForSeconds(0.1f);
        }
    }
}
