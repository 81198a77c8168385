using UnityEngine;

public class SpaceshipBullet : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Moves 100 units per second along its local right, so it flies in the direction the ship
        // faced.
        transform.Translate(Vector2.right * Time.deltaTime * 100);
    }
}
