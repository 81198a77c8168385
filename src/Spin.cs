/*
 * Rotates the object each frame by dir times 100 degrees per second on each axis.
 */
using UnityEngine;

public class Spin : MonoBehaviour
{
    public Vector3 dir;
    void Update()
    {
        transform.Rotate(dir * Time.deltaTime * 100f);
    }
}
