using UnityEngine;

/// <summary>
/// Walks to moveToX at 10 units a second and stays there; 0 means stay where it is.
/// </summary>
public class NPC : MonoBehaviour
{
    public float moveToX;

    void Update()
    {
        if (moveToX != 0)
        {
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(moveToX, transform.position.y), 10 * Time.deltaTime);
        }
    }
}
