/*
 * Holds only a public pressed sprite and has no behaviour of its own.
 */
using UnityEngine;

public class WallButton : MonoBehaviour
{
    public Sprite pressed; 

}
