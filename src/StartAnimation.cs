/*
 * On start, plays the named animator state and sets the named bool true; an empty name skips that
 * step.
 */
using UnityEngine;

public class StartAnimation : MonoBehaviour
{
    public string animationName;
    public string boolTrue;
    void Start()
    {
        if (animationName != "")
            GetComponent<Animator>().Play(animationName);
        
        if(boolTrue != "")
            GetComponent<Animator>().SetBool(boolTrue, true);
    }
}
