/*
 * Switches a wind zone: On plays the particles and enables the area effector and collider, Off
 * reverses this, and startDisabled turns it off in Start.
 */
using UnityEngine;

public class Wind : MonoBehaviour
{
    public ParticleSystem ps;
    public AreaEffector2D ae;
    public BoxCollider2D bc;

    public bool startDisabled;

    public bool disableBetterJump;

    private void Start()
    {
        if(startDisabled)
        {
            Off();
        }
    }

    public void On()
    {
        ps.Play();
        ae.enabled = true;
        bc.enabled = true;

        GetComponentInChildren<Animator>().StopPlayback();
    }

    public void Off()
    {
        ps.Stop();
        ae.enabled = false;

        // StartPlayback puts the child animator into playback mode, which halts its normal
        // animation until StopPlayback in On.
        GetComponentInChildren<Animator>().StartPlayback();

        bc.enabled = false;
    }
}
