using UnityEngine;

public class CameraTitleScreenMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Drifts right one world unit per second, independent of frame rate.
        transform.Translate(Vector3.right * Time.deltaTime);
    }
}
