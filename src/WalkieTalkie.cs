/*
 * Swaps the object's sprite between the on and off images through On and Off.
 */
using UnityEngine;

public class WalkieTalkie : MonoBehaviour
{
    public Sprite offSprite;
    public Sprite onSprite;

    public void On()
    {
        GetComponent<SpriteRenderer>().sprite = onSprite;
    }

    public void Off()
    {
        GetComponent<SpriteRenderer>().sprite = offSprite;
    }
}
