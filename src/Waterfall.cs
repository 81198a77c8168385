/*
 * Spawns waterfall pieces at pos every 1.65 seconds and ripples every 0.41 seconds, parented to
 * this object. Both timers start at zero, so the first of each appears on the first frame.
 */
using UnityEngine;

public class Waterfall : MonoBehaviour
{
    public GameObject prefab;
    public GameObject ripple;

    public Vector2 pos;

    private float timer;
    private float timerRipple;

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0f)
        {
            Instantiate(prefab, pos, new Quaternion(), transform);
            timer = 1.65f;
        }

        timerRipple -= Time.deltaTime;
        if(timerRipple <= 0f)
        {
            // Each ripple destroys itself 8 seconds after it spawns.
            Destroy(Instantiate(ripple, pos, new Quaternion(), transform), 8f);
            timerRipple = .41f;
        }
    }
}
