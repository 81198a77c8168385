/*
 * Moves the camera each physics step toward a followed point and, in co-op, switches its zoom
 * between two levels as the players spread apart. FixedUpdate picks the point: a non-player target
 * when one is set, else one player in single player and in three named scenes, else the centre of
 * the box around all targets from GetCenterPoint, which also flips coopZoomedIn. Update then eases
 * the child Camera's orthographic size toward the size for that flag, and once it arrives it
 * re-enables pixel-perfect rendering at a matching reference resolution. UpdateCameraOptions reads
 * the scene's LevelOptions to lock axes, fix the resolution and turn co-op zooming off.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    /// <summary>
    /// Player followed in single player; FixedUpdate reads its PlayerMovement.currentTransform
    /// rather than this transform itself.
    /// </summary>
    public Transform target;
    /// <summary>
    /// When set, this takes priority over every other source and is followed with offset even in
    /// co-op, where GetCenterPoint is then not called.
    /// </summary>
    public Transform nonPlayerTarget;
    /// <summary>
    /// Desired position from the previous fixed step; the ease heads here, so the camera trails the
    /// target by one step on top of the smoothing.
    /// </summary>
    public Vector3 prevPosition;

    /// <summary>
    /// Co-op targets whose bounding box is framed; GetCenterPoint reads index 0, so it needs at
    /// least one entry whenever it runs.
    /// </summary>
    public List<Transform> targets;
    

    /// <summary>
    /// Fraction of the remaining gap closed per fixed step, e.g. .1 moves the camera 10% of the way
    /// each step.
    /// </summary>
    public float smoothSpeed;
   
    /// <summary>
    /// Added to the followed point; its z is also the depth used whenever the camera is placed at a
    /// locked or frozen position.
    /// </summary>
    public Vector3 offset;

    /// <summary>
    /// A locked axis keeps its current value while the other axes ease; z always eases.
    /// </summary>
    public bool lockedX = false;
    public bool lockedY = false;

    /// <summary>
    /// Lets the first FixedUpdate snap the unlocked axes straight to the desired point.
    /// </summary>
    private bool started = false;

    /// <summary>
    /// True for the closer co-op zoom; only CoopZoomIn and CoopZoomOut change it.
    /// </summary>
    private bool coopZoomedIn = true;

    private LevelOptions levelOptions;

    /// <summary>
    /// Zoom lerp factor, grown by .6 per second and reset to 0 on each switch and each snap, so
    /// every new zoom starts slowly.
    /// </summary>
    private float t = 0;

    private bool disableCoopZooming;

    // Start is called before the first frame update
    void Start()
    {
        if (!GameManager.singleplayer)
        {
            // Fills targets before the options are read, so co-op framing has its entries by the
            // first FixedUpdate.
            TargetAllCharacters();
        }


        UpdateCameraOptions();
        

    }

    /// <summary>
    /// Can be called again, but it only ever sets the locks and disableCoopZooming to true, never
    /// back to false.
    /// </summary>
    public void UpdateCameraOptions()
    {
        levelOptions = FindObjectOfType<LevelOptions>();

        if (levelOptions != null)
        {
            // This override writes into LevelOptions before the lock checks below read it, so it
            // must stay above them; in co-op it fixes an 800×600 reference resolution and a locked
            // height.
            if (GameManager.currentSceneName == "Chapter 5 Beginning" && !GameManager.singleplayer)
            {
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 600;
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 800;

                levelOptions.lockedY = true;
                levelOptions.lockedPosition = new Vector2(0, 18.29f);
            }

            // lockedPosition arrives with z 0, so z is taken from offset to keep the camera at its
            // depth.
            if (levelOptions.lockedX)
            {
                lockedX = true;
                Vector3 pos = levelOptions.lockedPosition;
                pos.z = offset.z;
                transform.position = pos;
            }

            if (levelOptions.lockedY)
            {
                lockedY = true;
                Vector3 pos = levelOptions.lockedPosition;
                pos.z = offset.z;
                transform.position = pos;
            }

            // zoomout 1 gets a fixed wider resolution; Update has no co-op zoom branch for this
            // value.
            if (levelOptions.zoomout == 1)
            {
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 490;
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 600;
            }

            // zoomout -1 starts at the close resolution that Update's -1 branch returns to when
            // zoomed in.
            if (levelOptions.zoomout == -1)
            {
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 225;
                GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 254;
            }

            if (levelOptions.disableCoopZooming)
            {
                disableCoopZooming = true;
            }
        }

    }

    void Update()
    {
        // Co-op zoom runs only when LevelOptions leaves it on; the zoomout value picks which pair
        // of sizes is used.
        if (!GameManager.singleplayer && !disableCoopZooming)
        {
            if (levelOptions == null || levelOptions.zoomout == 0)
            {
                if (coopZoomedIn)
                {
                    // Zooming in toward 22.5: the size lerps while it is more than one frame's
                    // 45-units-per-second step away, then snaps. Example at 60 fps: the snap
                    // happens within .75 of 22.5.
                    if (GetComponentInChildren<Camera>().orthographicSize > 22.5f)
                    {
                        if (GetComponentInChildren<Camera>().orthographicSize - Time.deltaTime * 45 <= 22.5f)
                        {
                            t = 0;
                            GetComponentInChildren<Camera>().orthographicSize = 22.5f;
                        }
                        else
                        {
                            // t is 0 right after a switch, so the first frame leaves the size
                            // unchanged; later frames move faster as t grows.
                            GetComponentInChildren<Camera>().orthographicSize = Mathf.Lerp(GetComponentInChildren<Camera>().orthographicSize, 22.5f, t);
                            t += .6f * Time.deltaTime;
                            
                        }
                    }
                    else
                    {
                        // Runs on every frame once the target size is reached, not just once: it
                        // reapplies 535×350 and turns pixel-perfect back on after CoopZoomIn or
                        // CoopZoomOut switched it off.
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 535;
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 350;

                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = true;
                    }
                }
                if (!coopZoomedIn)
                {
                    // Zooming out mirrors the block above, heading toward 33.75 with a 600×450
                    // resolution.
                    if (GetComponentInChildren<Camera>().orthographicSize < 33.75f)
                    {
                        if (GetComponentInChildren<Camera>().orthographicSize + Time.deltaTime * 45 >= 33.75f)
                        {
                            t = 0;
                            GetComponentInChildren<Camera>().orthographicSize = 33.75f;
                        }
                        else
                        {
                            GetComponentInChildren<Camera>().orthographicSize = Mathf.Lerp(GetComponentInChildren<Camera>().orthographicSize, 33.75f, t);

                            t += .6f * Time.deltaTime;
                            

                        }
                    }
                    else
                    {
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 600;
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 450;

                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = true;
                    }
                }
            }

            // The -1 level uses 15 in and 22.5 out, with the same step, snap and resolution rules.
            if (levelOptions != null && levelOptions.zoomout == -1)
            {
                if (coopZoomedIn)
                {
                    if (GetComponentInChildren<Camera>().orthographicSize > 15f)
                    {
                        if (GetComponentInChildren<Camera>().orthographicSize - Time.deltaTime * 45 <= 15)
                        {
                            t = 0;
                            GetComponentInChildren<Camera>().orthographicSize = 15;
                        }
                        else
                        {
                            GetComponentInChildren<Camera>().orthographicSize = Mathf.Lerp(GetComponentInChildren<Camera>().orthographicSize, 15, t);
                            t += .6f * Time.deltaTime;

                        }
                    }
                    else
                    {
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 254;
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 225;

                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = true;
                    }
                }
                if (!coopZoomedIn)
                {
                    if (GetComponentInChildren<Camera>().orthographicSize < 22.5f)
                    {
                        if (GetComponentInChildren<Camera>().orthographicSize + Time.deltaTime * 45 >= 22.5f)
                        {
                            t = 0;
                            GetComponentInChildren<Camera>().orthographicSize = 22.5f;
                        }
                        else
                        {
                            GetComponentInChildren<Camera>().orthographicSize = Mathf.Lerp(GetComponentInChildren<Camera>().orthographicSize, 22.5f, t);

                            t += .6f * Time.deltaTime;


                        }
                    }
                    else
                    {
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionX = 535;
                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().refResolutionY = 350;

                        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = true;
                    }
                }
            }
        }
    }
    void FixedUpdate()
    {
        // Stays at the origin when neither target is set, so in single player the camera then
        // heads toward offset.
        Vector3 pos = new Vector3();

        if (nonPlayerTarget != null)
        {
            pos = nonPlayerTarget.position;
        }
        else if (target != null)
        {
            pos = target.GetComponent<PlayerMovement>().currentTransform.position;
        }

        Vector3 desiredPosition;

        string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

        // The scenes listed by name here use single-player framing even in co-op; this reads the
        // active scene's name directly.
        if (GameManager.singleplayer || sceneName == "Bob's Home" || sceneName == "Ern's Home" || sceneName == "Rick's Home")
        {
            desiredPosition = pos + offset;
        }
        else if (nonPlayerTarget != null)
        {
            desiredPosition = pos + offset;
        }
        else
        {
            // In co-op pos goes unused; the frame comes from the box around the targets, and this
            // call may also switch the zoom flag.
            desiredPosition = GetCenterPoint() + offset;
        }

        // First step: unlocked axes jump to the target and prevPosition is seeded, so the ease
        // below has no gap left to close.
        if (!started)
        {
            if(!lockedX)
            {
                transform.position = new Vector3(desiredPosition.x, transform.position.y, transform.position.z);
            }
            if (!lockedY)
            {
                transform.position = new Vector3(transform.position.x, desiredPosition.y, transform.position.z);
            }

            prevPosition = desiredPosition;

            started = true;
        }

        // Exactly one of these four branches runs per lock combination; each eases toward the
        // previous step's desired point and keeps the current values of locked axes.
        if (!lockedX && !lockedY)
        {
            transform.position = Vector3.Lerp(transform.position, prevPosition, smoothSpeed);
        }

        if (lockedX && !lockedY)
        {
            Vector3 eased = Vector3.Lerp(transform.position, prevPosition, smoothSpeed);

            transform.position = new Vector3 (transform.position.x, eased.y, eased.z);
        }

        if (!lockedX && lockedY)
        {
            Vector3 eased = Vector3.Lerp(transform.position, prevPosition, smoothSpeed);

            transform.position = new Vector3(eased.x, transform.position.y, eased.z);
        }

        if (lockedX && lockedY)
        {
            Vector3 eased = Vector3.Lerp(transform.position, prevPosition, smoothSpeed);
            
            transform.position = new Vector3 (transform.position.x, transform.position.y, eased.z);
        }

        // Stored after easing, so the next step eases toward this step's point.
        prevPosition = desiredPosition;
        
    }

    /// <summary>
    /// Needs at least one entry in targets. The thresholds apply to extents, which are half-sizes:
    /// zoomout 0, as a scene without LevelOptions, zooms out past a 60-unit-wide or 40-unit-tall
    /// spread. A value exactly on a threshold changes nothing.
    /// </summary>
    private Vector3 GetCenterPoint()
    {
        // Seeding a zero-size box at the first target makes the box enclose only the targets, not
        // the origin; e.g. targets at x 0 and 70 give centre 35 and extents.x 35, which zooms out
        // at level 0.
        var bounds = new Bounds(targets[0].position, Vector3.zero);
        for (int i = 0; i < targets.Count; i++)
        {
            bounds.Encapsulate(targets[i].position);
        }

        if(levelOptions == null || levelOptions.zoomout == 0)
        {
            if (bounds.extents.x > 30f || bounds.extents.y > 20f)
            {
                if (coopZoomedIn)
                {
                    CoopZoomOut();
                }
            }

            if (bounds.extents.x < 30f && bounds.extents.y < 20f)
            {
                if (!coopZoomedIn)
                {
                    CoopZoomIn();
                }
            }
        }

        if (levelOptions != null && levelOptions.zoomout == -1)
        {
            if (bounds.extents.x > 25f)
            {
                if (coopZoomedIn)
                {
                    CoopZoomOut();
                }
            }

            if (bounds.extents.x < 25f)
            {
                if (!coopZoomedIn)
                {
                    CoopZoomIn();
                }
            }
        }

        // The box centre is the midpoint of the extremes, not the average: targets at x 0, 0 and
        // 30 are centred at 15.
        return bounds.center;
    }

    /// <summary>
    /// Locks both axes, so FixedUpdate afterwards only eases z until something unlocks them.
    /// </summary>
    public void FreezeAt (Vector2 pos)
    {
        lockedX = true;
        lockedY = true;

        transform.position = new Vector3(pos.x, pos.y, offset.z);
    }

    public void FreezeAtCurrentPosition()
    {
        // The Vector3 position converts to a Vector2, dropping z, which FreezeAt replaces with
        // offset.z.
        FreezeAt(transform.position);
    }

    public void StartFollowingNonPlayerTarget(Transform npt)
    {
        nonPlayerTarget = npt;
    }

    public void StopFollowingNonPlayerTarget()
    {
        nonPlayerTarget = null;
    }

    private void CoopZoomOut()
    {
        // Resetting t restarts the zoom lerp from a factor of 0.
        t = 0;
        coopZoomedIn = false;

        float size = GetComponentInChildren<Camera>().orthographicSize;

        // The size read before pixel-perfect is switched off is written back, so the Update lerp
        // starts from the size now on screen.
        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = false;

        GetComponentInChildren<Camera>().orthographicSize = size;
    }

    private void CoopZoomIn()
    {
        t = 0;
        coopZoomedIn = true;

        float size = GetComponentInChildren<Camera>().orthographicSize;


        GetComponentInChildren<UnityEngine.Experimental.Rendering.Universal.PixelPerfectCamera>().enabled = false;

        GetComponentInChildren<Camera>().orthographicSize = size;
    }

    public void TargetAllCharacters()
    {
        // Bots are skipped, and a character whose own transform is already listed is not added
        // again; for a character with controllingMike, its currentTransform is added instead.
        List<GameObject> chars = GameManager.GetAllCharacters();

        foreach (GameObject c in chars)
        {
            if(c.GetComponent<PlayerMovement>().isBot) continue;

            if(targets.Contains(c.transform)) continue;

            if (!c.GetComponent<PlayerMovement>().controllingMike)
            {
                targets.Add(c.transform);
            } 
            else
            {
                targets.Add(c.GetComponent<PlayerMovement>().currentTransform);
            }
        }
    }

    public void RemoveTargetCoop(Transform target)
    {
        // Removes the first matching entry; a transform that is not in the list leaves it
        // unchanged.
        targets.Remove(target);
    }

    public void JumpToNonPlayerTarget()
    {
        transform.position = nonPlayerTarget.position + offset;
        // Seeding prevPosition too keeps the next FixedUpdate from easing back toward the old
        // desired point.
        prevPosition = transform.position;

    }

}
