using UnityEngine;

/// <summary>
/// Falls at 7 units a second and is removed after 30 seconds, about 210 units.
/// </summary>
public class WaterfallPiece : MonoBehaviour
{
    void Awake()
    {
        Destroy(gameObject, 30f);
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(Vector2.down * Time.deltaTime * 7);
    }
}
