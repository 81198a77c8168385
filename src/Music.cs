using UnityEngine;

/// <summary>
/// Plays one music track at a time: each track is a child object named after it, with an
/// AudioSource. A new track fades in, and the volume moves by slowFade per second.
/// </summary>
public class Music : MonoBehaviour
{
    public float slowFade = 1;

    static Music kept;
    AudioSource current;
    bool fadedOut;

    /// <summary>
    /// The first Music outlives scene loads; one that a later scene brings gives way to it.
    /// </summary>
    void Awake()
    {
        if (kept != null)
        {
            Destroy(gameObject);
            return;
        }
        kept = this;
        DontDestroyOnLoad(gameObject);
    }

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
    /// Keeps the track going when it is already playing, as between scenes that share it, and
    /// brings it back if it was faded out, as after a death restarts the scene.
    /// </summary>
    public void PlayIfNotPlaying(string name)
    {
        if (current == null || current.gameObject.name != name || !current.isPlaying)
        {
            Play(name);
        }
        else
        {
            fadedOut = false;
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
