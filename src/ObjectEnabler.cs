/*
 * Shows or hides one assigned object: Enable activates it and Disable deactivates it.
 */
using UnityEngine;

public class ObjectEnabler : MonoBehaviour
{
    public GameObject objectToEnable;

    public void Enable()
    {
        objectToEnable.SetActive(true);
    }

    public void Disable()
    {
        objectToEnable.SetActive(false);
    }
}
