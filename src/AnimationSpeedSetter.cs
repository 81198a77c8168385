using UnityEngine;

public class AnimationSpeedSetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Plays the Animator at 0.3 times normal speed.
        GetComponent<Animator>().speed = 0.3f;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
