using UnityEngine;

/// <summary>
/// Plays sound effects by name: each sound is a child object named after it, with an AudioSource.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public void Play(string name)
    {
        AudioSource sound = FindSound(transform, name);
        if (sound != null)
        {
            sound.Play();
        }
    }

    /// <summary>
    /// The AudioSource of the child named name; an unknown name logs a warning and gives null.
    /// </summary>
    public static AudioSource FindSound(Transform holder, string name)
    {
        Transform child = holder.Find(name);
        if (child == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return null;
        }
        return child.GetComponent<AudioSource>();
    }
}
