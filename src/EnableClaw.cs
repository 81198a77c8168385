using UnityEngine;

/// <summary>
/// Lets an animation event or button switch on the MetalClaw component of the claw object.
/// </summary>
public class EnableClaw : MonoBehaviour
{
    public GameObject claw;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    public void Enable()
    {
        claw.GetComponent<MetalClaw>().enabled = true;
    }
}
