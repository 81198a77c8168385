/*
 * Fires a bullet prefab, at most once per 0.2 seconds. The sign of localScale.x decides both the
 * side the bullet spawns on and its direction.
 */
using UnityEngine;
using DG.Tweening;

public class MikeShooting : MonoBehaviour
{
    float timer;
    public GameObject bulletPrefab;

    void Update()
    {
        if (timer > 0)
        {
            timer -= Time.deltaTime;
        }
    }
    public void Shoot()
    {
        if(timer <= 0)
        {
            // The spawn point is 4 × localScale.x to the side and 1.5 up. With scale -1 the bullet
            // appears 4 units to the left and gets velocity -50.
            GameObject newBullet = Instantiate(bulletPrefab, new Vector2(transform.position.x + (4 * transform.localScale.x), transform.position.y + 1.5f), Quaternion.identity);
            newBullet.GetComponent<Rigidbody2D>().velocity = new Vector2(50 * transform.localScale.x, 0);
            newBullet.transform.DOScale(new Vector3(1, 1, 1), 0.1f);
            FindObjectOfType<AudioManager>().Play("PlasmaShot");
            timer = 0.2f;
            // Bullets that hit nothing are removed after 10 seconds.
            Destroy(newBullet, 10);
        }
    }
}
