using UnityEngine;

public class RaveMissingPoster : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // From Chapter 4 on, the poster is removed.
        if (GameManager.events.Contains("Chapter 4"))
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
