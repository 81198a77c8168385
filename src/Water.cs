using UnityEngine;

/// <summary>
/// Body of water whose surface stands at baseheight.
/// </summary>
public class Water : MonoBehaviour
{
    public float baseheight;

    void Update()
    {
        transform.position = new Vector3(transform.position.x, baseheight, transform.position.z);
    }
}
