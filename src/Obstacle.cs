using UnityEngine;

public class Obstacle : MonoBehaviour
{
    public int speed;

    // Update is called once per frame
    void Update()
    {
        // speed is units per second; a negative value moves right.
        transform.Translate(Vector2.left * speed * Time.deltaTime);
    }
}
