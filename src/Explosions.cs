using UnityEngine;

/// <summary>
/// Holds a reference to a cracked object.
/// </summary>
public class Explosions : MonoBehaviour
{
    public GameObject cracked;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
