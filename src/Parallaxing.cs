/*
 * Each frame shifts every object tagged parallax by the camera's movement since the last frame,
 * times that object's negated z divided by smoothing. Example: z -5 and smoothing 10 give a scale
 * of .5, so a camera move of +2 shifts the object by -1.
 */
using UnityEngine;

public class Parallaxing : MonoBehaviour
{
    private GameObject[] backgrounds;
    private float[] parallaxScales;
    public float smoothing;

    private Vector3 previousCameraPosition;
    // Start is called before the first frame update
    void Start()
    {
        // The tagged set is found once here; objects tagged later are not moved.
        backgrounds = GameObject.FindGameObjectsWithTag("parallax");

        previousCameraPosition = transform.position;

        parallaxScales = new float[backgrounds.Length];

        for(int i = 0; i < parallaxScales.Length; i++)
        {
            parallaxScales[i] = backgrounds[i].transform.position.z * -1;
        }
    }


    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < backgrounds.Length; i++)
        {
            // Destroyed backgrounds compare equal to null and are skipped while the rest keep
            // moving.
            if (backgrounds[i] != null)
            {
                Vector3 parallax = (previousCameraPosition - transform.position) * (parallaxScales[i] / smoothing);

                backgrounds[i].transform.position = new Vector3(backgrounds[i].transform.position.x + parallax.x, backgrounds[i].transform.position.y + parallax.y, backgrounds[i].transform.position.z);
            }
        }

        previousCameraPosition = transform.position;
    }
}
