using UnityEngine;

/// <summary>
/// Chooses which objects show according to story events, checked at start and when Collided is
/// called.
/// </summary>
public class GreeceEnabler : MonoBehaviour
{
    public GameObject first;
    public GameObject second;
    public GameObject dTrigger;

    // Start is called before the first frame update
    void Start()
    {
        Collided();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Collided()
    {
        if (GameManager.events.Contains("GreeceDrunk"))
        {
            first.SetActive(false);
            second.SetActive(true);
            dTrigger.SetActive(true);
        }
        // Checked second, so EnteredTreetops hides all three even when GreeceDrunk is recorded.
        if (GameManager.events.Contains("EnteredTreetops"))
        {
            first.SetActive(false);
            second.SetActive(false);
            dTrigger.SetActive(false);
        }
    }
}
