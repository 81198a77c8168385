/*
 * Drives a pressable floor button. Boxes and characters call Pressed and Unpressed on contact, and
 * these count bodies in onit. While onit is above zero, Update lowers the ButtonMain child; on
 * reaching local y -3 it runs either the method named in function or opens or closes
 * bridgeToClose. Releases are counted only for buttons tagged BlueButton, so only those rise back
 * to -2.125 and fire again on the way up. With save set, reaching the bottom adds saveid to
 * GameManager.buttons, and the first LateUpdate replays that state when the scene loads.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour
{
    public GameObject bridgeToClose;
    /// <summary>
    /// Holds the name of one of this class's own methods, which is run through Invoke by name; an
    /// empty string selects the door behaviour instead.
    /// </summary>
    public string function;
    GameObject buttonMain;
    GameObject lastCharacter;
    public bool closes;

    public bool save;
    public string saveid;

    /// <summary>
    /// Number of bodies on the button. Pressed adds one, Unpressed subtracts one only on
    /// BlueButton, and Update resets any negative value to zero.
    /// </summary>
    int onit;
    [HideInInspector]
    public bool isDown;

    bool started;

    public MovingPlatform movingPlatform;
    public Wind wind;

    public Sentry sentry;

    public BoxSpawner boxSpawner;
    public MetalClaw metalClaw;

    private void Start()
    {
        // Finds the moving plate child, whose local y runs from -2.125 at rest down to -3 when
        // fully pressed.
        if (transform.Find("ButtonMain") != null)
        {
            buttonMain = transform.Find("ButtonMain").gameObject;
        }
    }

    private void LateUpdate()
    {
        // Runs only once, on the first LateUpdate. A saved button is snapped fully down and its
        // action replayed without playing the sound.
        if (!started)
        {
            if (save)
            {
                if (GameManager.buttons.Contains(saveid))
                {
                    //for loaded buttons
                    buttonMain.transform.localPosition = new Vector2(buttonMain.transform.localPosition.x, -3);
                    isDown = true;
                    if (function != "")
                    {
                        Invoke(function, 0);
                    }
                    else
                    {
                        if (closes)
                        {
                            bridgeToClose?.GetComponent<Door>().Close();
                        }
                        else
                        {
                            bridgeToClose?.GetComponent<Door>().Open();
                        }
                    }
                }
            }
            started = true;
        }
    }

    void Update()
    {
        if (onit > 0)
        {
            if (buttonMain.transform.localPosition.y > -3f)
            {
                // Lowers the plate 3 units per second and moves the presser by the same amount so
                // it rides the plate; a PlayerMovement with upsideDown set is moved up instead.
                buttonMain.transform.Translate(Vector2.down * 3f * Time.deltaTime);

                //Moving character little

                if (lastCharacter.GetComponent<PlayerMovement>() != null)
                {
                    if (lastCharacter.GetComponent<PlayerMovement>().upsideDown)
                    {
                        lastCharacter.transform.Translate(Vector2.down * 3f * Time.deltaTime * -1);
                    }
                    else
                    {
                        lastCharacter.transform.Translate(Vector2.down * 3f * Time.deltaTime);
                    }
                }
                else
                {
                    lastCharacter.transform.Translate(Vector2.down * 3f * Time.deltaTime);
                }
            }
            // Fires only on the frame when isDown goes from false to true, so a body resting on
            // the button does not repeat the action.
            if (buttonMain.transform.localPosition.y <= -3)
            {
                if (!isDown)
                {
                    FindObjectOfType<AudioManager>().Play("ButtonDown");
                    if (save)
                    {
                        GameManager.buttons.Add(saveid);
                    }
                    //other scripts
                    if (function != "")
                    {
                        Invoke(function, 0);
                    }
                    else
                    {
                        if (closes)
                        {
                            bridgeToClose?.GetComponent<Door>().Close();
                        }
                        else
                        {
                            bridgeToClose?.GetComponent<Door>().Open();
                        }
                    }
                }
                isDown = true;
            }
        }
        // Only BlueButton buttons rise again; other buttons never have onit decremented, so they
        // stay down once pressed.
        if (onit == 0)
        {
            if (gameObject.tag == "BlueButton")
            {
                // On the first rising frame after being down, plays ButtonUp and runs the action
                // in reverse: doors get the opposite call to the one made on press.
                if (buttonMain.transform.localPosition.y < -2.125f)
                {
                    if (isDown)
                    {
                        FindObjectOfType<AudioManager>().Play("ButtonUp");

                        //other scripts
                        if (function != "")
                        {
                            // Invoke schedules the call instead of running it here, so the named
                            // method runs after isDown is cleared below and takes its release
                            // branch.
                            Invoke(function, 0);
                        }
                        else
                        {
                            if (closes)
                            {
                                bridgeToClose?.GetComponent<Door>().Open();
                            }
                            else
                            {
                                bridgeToClose?.GetComponent<Door>().Close();
                            }
                        }
                    }

                    isDown = false;
                    buttonMain.transform.Translate(Vector2.up * 3f * Time.deltaTime);
                }
                else if (buttonMain.transform.localPosition.y > -2.125f)
                {
                    // Clamps the plate to its rest height if the last upward step overshot.
                    buttonMain.transform.localPosition = new Vector2(buttonMain.transform.localPosition.x, -2.125f);
                }
            }

        }
        if (onit < 0)
        {
            onit = 0;
        }
    }

    /// <summary>
    /// Only the latest presser is kept, and Update moves only that one with the plate.
    /// </summary>
    public void Pressed(GameObject chara)
    {
        lastCharacter = chara;
        onit++;
    }

    public void Up()
    {

    }

    public void Unpressed()
    {
        if (gameObject.tag == "BlueButton")
        {
            onit--;
        }
    }

    public void SpawnBox()
    {
        GameObject.Find("BoxSpawner").GetComponent<BoxSpawner>().Spawn();
    }

    public void TreetopsButton()
    {
        GameManager.events.Add("TreetopsButton");
    }

    /// <summary>
    /// Named in function, so it runs on both press and release: it starts the platform while the
    /// button is down and stops it when released.
    /// </summary>
    public void StartStopMovingPlatform()
    {
        if (isDown)
        {
            movingPlatform.StartMoving();
        }
        else
        {
            movingPlatform.StopMoving();
        }
    }

    /// <summary>
    /// Works the opposite way to WindEnable: pressing turns the wind off and releasing turns it
    /// back on.
    /// </summary>
    public void WindToggle()
    {
        if (isDown)
        {
            wind.Off();
        }
        else
        {
            wind.On();
        }
    }

    public void WindEnable()
    {
        if (isDown)
        {
            wind.On();
        }
        else
        {
            wind.Off();
        }
    }

    void DisableSentry()
    {
        if (isDown)
        {
            sentry.Disable();
        }
        else
        {
            sentry.Enable();
        }
    }

    /// <summary>
    /// Only a press spawns a box; the call made on release does nothing.
    /// </summary>
    void BoxSpawner()
    {
        if (isDown)
        {
            boxSpawner.Spawn();
        }
    }

    void MetalClaw()
    {
        if (isDown)
        {
            // Aims the claw at GameManager.GetRick and switches it on; releasing the button does
            // not switch it off.
            metalClaw.target = GameManager.GetRick();
            metalClaw.on = true;
        }
    }

    /// <summary>
    /// Replays the button's action from the current isDown without moving the plate. Unlike Update,
    /// the door path here does not use ?., so bridgeToClose must be set when function is empty.
    /// </summary>
    public void SimulatePressed()
    {
        if (function != "")
        {
            Invoke(function, 0);
        }
        else
        {
            if (isDown)
            {
                if (closes)
                {
                    bridgeToClose.GetComponent<Door>().Close();
                }
                else
                {
                    bridgeToClose.GetComponent<Door>().Open();
                }
            }
            else
            {
                if (closes)
                {
                    bridgeToClose.GetComponent<Door>().Open();
                }
                else
                {
                    bridgeToClose.GetComponent<Door>().Close();
                }
            }
        }
    }
}
