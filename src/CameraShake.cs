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
    /// The offset is reset before StartCoroutine runs ShakeCo up to its first yield, so the first
    /// frame's offset stays. Overlapping shakes each zero the offset when they end.
    /// </summary>
    public void Shake(float duration, float magnitude)
    {
        transform.localPosition = new Vector2(0,0);
        StartCoroutine(ShakeCo(duration, magnitude));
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
        float elapsed = 0.0f;

        while (elapsed < duration)
        {
            float x = Random.Range(-1f, 1f) * magnitude;
            float y = Random.Range(-1f, 1f) * magnitude;

            // The offset is local, on top of the parent's follow movement. Assigning a Vector2
            // also sets z to 0.
            transform.localPosition = new Vector2(x, y);


            elapsed += Time.deltaTime;

            yield return null;
        }

        

        transform.localPosition = new Vector3(0, 0, 0);
    }
}
