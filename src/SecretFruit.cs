/*
 * Plays the "hidden" state on load when startHidden is set, and destroys the fruit in Start if its
 * id is already in GameManager.fruits.
 */
using UnityEngine;

public class SecretFruit : MonoBehaviour
{
    public string id;
    public bool startHidden;

    private void Awake()
    {
        if(startHidden)
        {
            GetComponent<Animator>().Play("hidden");
        }
    }

    void Start()
    {
        if(GameManager.fruits.Contains(id))
        {
            Destroy(gameObject);
        }
    }
}
