/*
 * Crossfades between indoor and outdoor views while on. With back false it fades in the snow
 * material, the outdoors tilemap and spritesIn, fades out the indoors tilemap and sprites, and
 * dims the lights. With back true it does the reverse. Each frame changes alpha and light
 * intensity by Time.deltaTime * speed. Start hides the snow by zeroing its alpha.
 */
using UnityEngine;
using UnityEngine.Tilemaps;
using DG.Tweening;
using UnityEngine.Experimental.Rendering.Universal;

public class OutdoorsFader : MonoBehaviour
{
    public float speed;
    public bool on;
    /// <summary>
    /// Defaults to the direction that brings the indoor view back.
    /// </summary>
    public bool back = true;
    public Tilemap indoorsTilemap;
    public Tilemap outdoorsTilemap;
    public SpriteRenderer[] sprites;
    public SpriteRenderer[] spritesIn;
    public Light2D[] lights;
    /// <summary>
    /// Changing this material asset's colour affects every renderer that uses it.
    /// </summary>
    public Material snow;

    void Start()
    {
        Color col = snow.color;
        col.a = 0;
        snow.color = col;
    }

    
    void Update()
    {
        if (on)
        {
            if (!back)
            {
                Color col = snow.color;
                // At speed 2 and 60 fps each alpha moves about 0.033 per frame, so a full fade
                // from 0 to 1 takes about half a second.
                col.a += Time.deltaTime * speed;
                snow.color = col;

                Color indoorsTilemapCol = indoorsTilemap.color;
                indoorsTilemapCol.a -= (Time.deltaTime * speed);
                indoorsTilemap.color = indoorsTilemapCol;

                Color outdoorsTilemapCol = outdoorsTilemap.color;
                outdoorsTilemapCol.a += (Time.deltaTime * speed);
                outdoorsTilemap.color = outdoorsTilemapCol;

                foreach (SpriteRenderer s in sprites)
                {
                    Color c = s.color;
                    c.a -= Time.deltaTime * speed;
                    s.color = c;
                }
                foreach (Light2D l in lights)
                {
                    l.intensity -= Time.deltaTime * speed;
                }
                foreach (SpriteRenderer s in spritesIn)
                {
                    Color c = s.color;
                    c.a += Time.deltaTime * speed;
                    s.color = c;
                    // Only spritesIn decides when the fade stops. Once any of them reaches alpha
                    // 1, every other value stays wherever it got to. With spritesIn empty the fade
                    // never turns itself off.
                    if(c.a >= 1)
                    {
                        //TURN OFF SCRIPT
                        on = false;
                    }
                }
            }

            if (back)
            {
                Color col = snow.color;
                col.a -= Time.deltaTime * speed;
                snow.color = col;

                Color indoorsTilemapCol = indoorsTilemap.color;
                indoorsTilemapCol.a += (Time.deltaTime * speed);
                indoorsTilemap.color = indoorsTilemapCol;

                Color outdoorsTilemapCol = outdoorsTilemap.color;
                outdoorsTilemapCol.a -= (Time.deltaTime * speed);
                outdoorsTilemap.color = outdoorsTilemapCol;
                

                foreach (SpriteRenderer s in sprites)
                {
                    Color c = s.color;
                    c.a += Time.deltaTime * speed;
                    s.color = c;
                }
                foreach (Light2D l in lights)
                {
                    l.intensity += Time.deltaTime * speed;
                }
                foreach (SpriteRenderer s in spritesIn)
                {
                    Color c = s.color;
                    c.a -= Time.deltaTime * speed;
                    s.color = c;
                    // Mirrors the stop above: the reverse fade ends once any spritesIn alpha
                    // reaches 0.
                    if (c.a <= 0)
                    {
                        //TURN OFF SCRIPT
                        on = false;
                    }
                }
            }
        }
    }
}
