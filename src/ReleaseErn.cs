/*
 * DoIt makes the Ern object's body Dynamic, so physics moves it again.
 */
using UnityEngine;
public class ReleaseErn : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
    public void DoIt()
    {
        GameObject.Find("Ern").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}
