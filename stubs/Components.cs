// Stand-in for Unity's rendering, animation, particle, camera and audio components (the Unity
// engine is not here). Nothing is drawn or heard: each keeps the state the scripts set, and the
// Animator records the state played and its parameters so that the host can read them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class RuntimeAnimatorController : Object
    {
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        public string sortingLayerName = "Default";
        public Material material;
    }

    public class SpriteMask : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        public float speed = 1f;
        public RuntimeAnimatorController runtimeAnimatorController;

        // The last state played and whether playback is paused, as the host reads them.
        public string state { get; private set; }
        public bool playback { get; private set; }

        public void Play(string stateName) => state = stateName;
        public void SetBool(string name, bool value) => parameters[name] = value ? 1 : 0;
        public void SetFloat(string name, float value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = 1;
        public bool GetBool(string name) => GetFloat(name) != 0;
        public float GetFloat(string name) => parameters.TryGetValue(name, out float value) ? value : 0;
        public void StartPlayback() => playback = true;
        public void StopPlayback() => playback = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
