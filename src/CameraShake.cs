using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// StartCoroutine runs ShakeCo up to its first yield before the reset below, so the first
    /// frame's offset is overwritten with zero. Overlapping shakes each zero the offset when they
    /// end.
    /// </summary>
    public void Shake(float duration, float magnitude)
    {
        StartCoroutine(ShakeCo(duration, magnitude));
        transform.localPosition = new Vector2(0,0);
    }

    public void ShakeDefault()
    {
        Shake(.15f, 1f);
    }

    public void ShakeLight ()
    {
        Shake(.2f, .5f);
    }

    IEnumerator ShakeCo(float duration, float magnitude)
    {
        Vector3 originalPos = transform.localPosition;

        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            // The offset is local, on top of the parent's follow movement. Assigning a Vector2
            // also sets z to 0.
            transform.localPosition = (Vector2)new Vector2(x, y);


            elapsed += Time.deltaTime;

            yield return null;
        }

        

        transform.localPosition = new Vector3(0, 0, 0);
    }
}
