/*
 * Ring that disappears with an animation and sound, and is removed on load once its id is
 * recorded.
 */
using UnityEngine;

public class FlyingRing : MonoBehaviour
{
    public string id;

    private void Start()
    {
        if(GameManager.rings.Contains(id))
        {
            Destroy(gameObject);
        }
    }


    public void Dissapear()
    {
        // Rings without an id are never recorded, so they return on each load.
        if(id != null && id != "")
        {
            GameManager.CollectedRing(id);
        }
       
        Destroy(GetComponent<BoxCollider2D>());
        GetComponent<Animator>().Play("destroy");
        FindObjectOfType<AudioManager>().Play("Ring");

        Destroy(gameObject, 2);
    }
}
