/*
 * Scene hooks: one freezes talking on the GameManager and turns a named object 180 degrees, one
 * triggers a named dialogue at another object's position, and one sets a slow music fade before
 * playing a track.
 */
using UnityEngine;

public class CameraTarget : MonoBehaviour
{
    public void BobPrologueStart()
    {
        FindObjectOfType<GameManager>().talkFrozen = true;

        GameObject.Find("Bob").transform.rotation = Quaternion.Euler(new Vector3(0, 0, 180));
    }

    public void BobPrologue()
    {
        GameObject.Find("GoodMorningBobTrigger").GetComponent<DialogueTrigger>().TriggerDialogue(GameObject.Find("Mom").transform.position);
    }

    public void SlowFade ()
    {
        FindObjectOfType<Music>().slowFade = .1f;
        FindObjectOfType<Music>().PlayIfNotPlaying("Underwater Theme");
    }
}
