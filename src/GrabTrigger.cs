/*
 * When Ern interacts with this trigger, grabs the character that is its parent. The character is
 * marked grabbed, its body made kinematic and its collider turned off, then it is reparented under
 * Ern at a fixed local pose for Rick or Bob, its hearts are hidden and the Animator's grabbed flag
 * is set. Once both Bob and Rick are grabbed, the Q-Pie boss starts its flying phase; the trigger
 * then destroys itself, so it works only once.
 */
using UnityEngine;

public class GrabTrigger : MonoBehaviour
{
    public void Interact()
    {
        if(GetComponent<Range>().playerThatInteracted.name == "Ern")
        {
            GameObject obj = transform.parent.gameObject;

            obj.GetComponent<PlayerMovement>().grabbed = true;
            // A kinematic body with no collider cannot be pushed away by physics while it is
            // carried as a child of Ern's transform.
            obj.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            obj.GetComponent<BoxCollider2D>().enabled = false;

            obj.transform.parent = GetComponent<Range>().playerThatInteracted.transform;
            obj.transform.localScale = new Vector2(1, 1);
            obj.transform.Find("Hearts").gameObject.SetActive(false);

            obj.GetComponent<Animator>().SetBool("grabbed", true);

            if (obj.name == "Rick")
            {
                // Rick's piggyback collider is turned off too, so nothing can use it while he is
                // carried.
                obj.transform.Find("piggyback").GetComponent<BoxCollider2D>().enabled = false;
                obj.transform.localPosition = new Vector2(1.24f, -2.04f);
            }
            if (obj.name == "Bob")
            {
                obj.transform.localPosition = new Vector2(-2.583f, -1.884f);
                obj.transform.localEulerAngles = new Vector3(0, 0, 57.243f);
            }

            if (GameObject.Find("Bob").GetComponent<PlayerMovement>().grabbed && GameObject.Find("Rick").GetComponent<PlayerMovement>().grabbed)
            {
                GameObject.Find("Q-Pie").GetComponent<QPieBoss>().StartFlyingPhaseVoid();
            }
            GetComponent<Range>().DisablePrompt();
            Destroy(gameObject);
        }
    }
}
