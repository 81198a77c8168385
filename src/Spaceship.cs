using UnityEngine;

/// <summary>
/// Fires a bullet from the spaw point every 2 seconds with sound and camera shake.
/// </summary>
public class Spaceship : MonoBehaviour
{
    public GameObject bulletPre;
    /// <summary>
    /// The first shot also waits the full 2 seconds.
    /// </summary>
    float timer = 2;
    public Transform spaw;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer -= Time.deltaTime;
        if(timer <= 0)
        {
            Instantiate(bulletPre, spaw.position, transform.rotation);
            FindObjectOfType<AudioManager>().Play("PlasmaShot");
            FindObjectOfType<CameraShake>().ShakeDefault();
            timer = 2;
        }
    }
}
