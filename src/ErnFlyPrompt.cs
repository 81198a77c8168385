using UnityEngine;

/// <summary>
/// Tutorial prompt removed for good the first time Ern flies.
/// </summary>
public class ErnFlyPrompt : MonoBehaviour
{
    PlayerMovement ern;
    // Start is called before the first frame update
    void Start()
    {
        ern = GameObject.Find("Ern").GetComponent<PlayerMovement>();
    }

    // Update is called once per frame
    void Update()
    {
        if (ern.isFlying)
        {
            // Hides the shown prompt before this object is removed, so it does not stay on screen.
            if (GetComponent<ButtonPromptTrigger>().prePrompt != null)
            {
                GetComponent<ButtonPromptTrigger>().prePrompt.GetComponent<ButtonPrompt>().Out();
            }
            Destroy(gameObject);
        }
    }
}
