/*
 * Keeps at most one spawned box. Each Spawn strips the previous box of its body and collider,
 * fades its sprite over 0.35 s and destroys it after 0.8 s, then instantiates a fresh copy of
 * prefab at the spawner's position.
 */
using UnityEngine;
using DG.Tweening;

public class BoxSpawner : MonoBehaviour
{
    public GameObject prefab;
    GameObject previousBox;
    public void Spawn()
    {
        if (previousBox != null)
        {
            Destroy(previousBox.GetComponent<Rigidbody2D>());
            Destroy(previousBox.GetComponent<BoxCollider2D>());
            previousBox.GetComponent<SpriteRenderer>().DOFade(0, 0.35f);
            Destroy(previousBox, 0.8f);
        }
        previousBox = Instantiate(prefab, transform.position, new Quaternion());
    }
}
