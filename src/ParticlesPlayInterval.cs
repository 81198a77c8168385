using UnityEngine;

public class ParticlesPlayInterval : MonoBehaviour
{
    float timer;
    public float minTime;
    public float maxTime;
    public string sound;
    // Start is called before the first frame update
    void Start()
    {
        // The first burst also waits a random delay, so copies placed together do not fire in
        // step.
        timer = Random.Range(minTime, maxTime);
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            GetComponent<ParticleSystem>().Play();
            // An empty sound name plays the particles silently.
            if (sound != "")
            {
                FindObjectOfType<AudioManager>().Play(sound);
            }
            timer = Random.Range(minTime, maxTime);
        }
    }
}
