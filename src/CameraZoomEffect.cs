/*
 * Runs a timed orthographic zoom on this camera. StartZoom records the size, switches off
 * pixel-perfect rendering and sets a countdown, and Update shrinks the size by speed units per
 * second while the countdown runs. After that the camera either eases back to the recorded size
 * and re-enables pixel-perfect, or, when told to stay zoomed, keeps shrinking while speed falls by
 * 40 per second until it reaches zero.
 */
using UnityEngine;

public class CameraZoomEffect : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // cam is only set here, so StartZoom needs Start to have run first.
        cam = GetComponent<Camera>();
    }

    private float originalSize;

    private float timer;

    private float speed;

    private Camera cam;

    private bool back;

    private bool stayZoomed;

    // Update is called once per frame
    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;

            cam.orthographicSize -= speed * Time.deltaTime;

            if (timer <= 0)
            {
                if (!stayZoomed)
                {
                    back = true;
                }
            }
        }

        // Example: a speed of 20 keeps drifting for half a second before the decay stops it.
        if(timer <= 0 && speed > 0 && stayZoomed)
        {
            cam.orthographicSize -= speed * Time.deltaTime;

            speed -= Time.deltaTime * 40;
        }

        if (back)
        {
            
            // The .05 margin ends the lerp, which only approaches the target and never reaches it
            // exactly.
            if (cam.orthographicSize < originalSize - .05f)
            {
                cam.orthographicSize = Mathf.Lerp(cam.orthographicSize, originalSize, Time.deltaTime * 10);
            }
            else
            {
                back = false;

                GetComponent<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = true;
            }
        }
    }

    public void StartZoom (float time, float zoomspeed, string sound, bool stayZoomedIn = false)
    {
        back = false;

        stayZoomed = stayZoomedIn;

        originalSize = cam.orthographicSize;

        timer = time;

        speed = zoomspeed;

        GetComponent<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = false;

        cam.orthographicSize = originalSize;

        if(sound != null)
        {
            FindObjectOfType<AudioManager>().Play(sound);
        }
    }

    public void Back ()
    {
        back = true;
    }
}
