/*
 * Gives the interacting player the item with this id to carry, removes the prompt and collider,
 * and deletes the object after one second, which leaves time for the destroy animation.
 */
using UnityEngine;

public class BarItem : MonoBehaviour
{
    public int id;
    public void Interact()
    {
        GetComponent<Animator>().Play("destroy");

        GetComponent<Range>().playerThatInteracted.GetComponent<PlayerMovement>().Carry(id);

        GetComponent<Range>().DisablePrompt();
        Destroy(GetComponent<Range>());
        Destroy(GetComponent<BoxCollider2D>());

        Destroy(gameObject, 1f);
    }
}
