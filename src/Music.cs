using UnityEngine;

/// <summary>
/// Plays one music track at a time: each track is a child object named after it, with an
/// AudioSource. A new track fades in, and the volume moves by slowFade per second.
/// </summary>
public class Music : MonoBehaviour
{
    public float slowFade = 1;

    AudioSource current;
    bool fadedOut;

    void Update()
    {
        if (current != null)
        {
            current.volume = Mathf.MoveTowards(current.volume, fadedOut ? 0 : 1, slowFade * Time.deltaTime);
        }
    }

    public void Play(string name)
    {
        AudioSource track = AudioManager.FindSound(transform, name);
        if (track == null)
        {
            return;
        }
        if (current != null)
        {
            current.Stop();
        }
        current = track;
        fadedOut = false;
        current.volume = 0;
        current.Play();
    }

    /// <summary>
    /// Keeps the track going when it is already playing, as between scenes that share it.
    /// </summary>
    public void PlayIfNotPlaying(string name)
    {
        if (current == null || current.gameObject.name != name || !current.isPlaying)
        {
            Play(name);
        }
    }

    /// <summary>
    /// The current track fades to silence but keeps its place, so FadeBackInOldSong can bring it back.
    /// </summary>
    public void FadeOut()
    {
        fadedOut = true;
    }

    public void FadeBackInOldSong()
    {
        fadedOut = false;
    }

    public void StopMusic()
    {
        if (current != null)
        {
            current.Stop();
        }
        current = null;
    }
}
