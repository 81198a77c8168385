/*
 * A lamp that lights once, when the object named Rednose enters its trigger. After each lighting
 * it opens LightUpDoor if every object tagged LightUp is lit.
 */
using UnityEngine;

public class LightUp : MonoBehaviour
{
    public bool lit;
    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Rednose" && !lit)
        {
            FindObjectOfType<AudioManager>().Play("Rednose");
            GetComponent<Animator>().Play("light up");
            lit = true;
            CheckIfAllAreLit();
        }
    }
    void CheckIfAllAreLit()
    {
        // Returns at the first unlit lamp, so only the lamp that completes the set reaches the
        // Open call.
        foreach (GameObject l in GameObject.FindGameObjectsWithTag("LightUp"))
        {
            if (l.GetComponent<LightUp>().lit == false)
            {
                return;
            }
        }

        GameObject.Find("LightUpDoor").GetComponent<Door>().Open();
        return;
    }
}
