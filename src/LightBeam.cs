/*
 * Shortens a 2D light's shape so that it stops where an object blocks it. Non-trigger colliders
 * that enter this object's trigger are collected in a list. Each frame a ray is cast toward the
 * first collected object, and when the ray hits a collider, the light's fourth shape point is
 * moved to the hit's height.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class LightBeam : MonoBehaviour
{
    public Light2D beam;
    public List<GameObject> objects;

    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        // Only the first listed object steers the ray; later ones take over as earlier ones leave,
        // because Remove shifts the list.
        if(objects.Count > 0)
        { 
            Vector3 pos = transform.position;
            Vector3 dir = (objects[0].transform.position - transform.position).normalized;
            float dist = 30f; 

            Debug.DrawRay(pos, dir * dist, Color.red);

            RaycastHit2D hit = Physics2D.Raycast(pos, dir, dist);

            if (hit.rigidbody != null)
                print(hit.rigidbody.gameObject.name);

            if (hit.collider != null)
            {        
                // Only y follows the hit; x is copied from point 2, so the edge between points 2
                // and 3 stays vertical.
                beam.shapePath[3] = new Vector2(beam.shapePath[2].x, hit.point.y);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(CheckIfBlockable(collision))
        {
            objects.Add(collision.gameObject);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (CheckIfBlockable(collision))
        {
            objects.Remove(collision.gameObject);
        }
    }

    private bool CheckIfBlockable(Collider2D c)
    {
        // Trigger colliders return false, so only solid colliders are ever listed as blockers.
        if (c.isTrigger == false)
            return true;

        return false;
    }
}
