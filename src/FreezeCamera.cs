/*
 * Scene trigger that either unlocks both camera axes or makes the camera follow the given
 * transform; Unfreeze instead makes that transform the camera's player target, which FixedUpdate
 * reads through PlayerMovement.
 */
using TextJuicer;
using UnityEngine;

public class FreezeCamera : MonoBehaviour
{
    public Transform position;
    public bool setCameraFree;

    public void Trigger()
    {
        if (setCameraFree)
        {
            FindObjectOfType<CameraFollow>().lockedY = false;
            FindObjectOfType<CameraFollow>().lockedX = false;
        }
        else
        {
            FindObjectOfType<CameraFollow>().StartFollowingNonPlayerTarget(position);
        }
    }

    public void Unfreeze ()
    {
        FindObjectOfType<CameraFollow>().target = position;
    }
}
