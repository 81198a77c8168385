using UnityEngine;

public class Explosion : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Each spawned explosion plays its sound once, when it starts.
        GameObject.FindObjectOfType<AudioManager>().Play("Explosion");
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
