/*
 * After Reveal, lowers the tilemap's alpha by one per second and then destroys this object; from
 * full alpha that takes about a second.
 */
using UnityEngine;
using UnityEngine.Tilemaps;

public class SecretTrigger : MonoBehaviour
{
    public Tilemap t;

    private bool on;

    void Start()
    {
        
    }

    private void Update()
    {
        if(on)
        {
            Color c = t.color;
            c.a -= Time.deltaTime;
            t.color = c;

            if(t.color.a <= 0f)
            {
                Destroy(gameObject);
            }
        }
    }

    public void Reveal()
    {
        on = true;
    }
}
