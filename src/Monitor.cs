/*
 * Switches a monitor between on and off looks by toggling the Light2D, the colour and the
 * SpriteMask on its MonitorGFX/screen child, along with the QPie object. On also unlocks the
 * Elevator and enables the trigger for its prompt. Off hides the Q-PieAlert text. Start turns the
 * monitor off unless GameManager.backathangout is set.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Experimental.Rendering.Universal;
using DG.Tweening;

public class Monitor : MonoBehaviour
{
    public Color on;
    public Color off;
    public GameObject QPie;

    void Start()
    {
        if (!GameManager.backathangout)
        {
            Off();
        }
    }
    public void On()
    {
        // Each call looks up the child path again, so the child must exist under exactly this
        // name.
        transform.Find("MonitorGFX/screen").GetComponent<Light2D>().enabled = true;
        transform.Find("MonitorGFX/screen").GetComponent<SpriteRenderer>().color = on;
        transform.Find("MonitorGFX/screen").GetComponent<SpriteMask>().enabled = true;
        QPie.SetActive(true);

        GameObject.Find("Elevator").GetComponent<Elevator>().locked = false;
        GameObject.Find("ElevatorPromptTrigger").GetComponent<BoxCollider2D>().enabled = true;
    }
    public void Off()
    {
        transform.Find("MonitorGFX/screen").GetComponent<Light2D>().enabled = false;
        transform.Find("MonitorGFX/screen").GetComponent<SpriteRenderer>().color = off;
        transform.Find("MonitorGFX/screen").GetComponent<SpriteMask>().enabled = false;
        GameObject.Find("Q-PieAlert").GetComponent<TextMeshProUGUI>().enabled = false;

        QPie.SetActive(false);
    }
}
