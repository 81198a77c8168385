/*
 * Draining sequence: interacting drops the pipe head, removes the water barrier and lets Update
 * lower the water, then after three seconds it starts the closing dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Experimental.Rendering.Universal;

public class WaterDrain : MonoBehaviour
{
    bool openwater = false;
    GameObject water;
    
    public void Interact()
    {
        StartCoroutine(OpenWater());
    }

    IEnumerator OpenWater()
    {   
        GameObject.Find("PipeHead").GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        openwater = true;
        GameObject.Find("WaterCol").SetActive(false);        

        yield return new WaitForSeconds(3);

        SentConv conv = Lang.GetConv("ErnExperimentEnd");
        GameObject.FindObjectOfType<GlobalDialogueManager>().StartDialogue(conv, GameObject.Find("Q-Pie"));            
    }

    void Update()
    {
        if (openwater)
        {
            // The water object is looked up on the first frame after draining starts and kept
            // afterwards.
            if (water == null)
            {                
                water = GameObject.Find("WaterNoDrownEffect");
            }
            else
            {                
                // Lowers baseheight by 6 units per second until it is no longer above 15; starting
                // from 20, this takes under a second.
                if (water.GetComponent<Water>().baseheight > 15)
                {
                    water.GetComponent<Water>().baseheight -= Time.deltaTime * 6;
                }
            }
        }
    }
}
