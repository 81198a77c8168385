// Stand-in for the rest of the Unity engine that the scripts use (the engine is not here): Debug to
// the console, the inspector attributes, Resources.Load of text files shipped beside the program,
// SceneManager, Input with the host's setters, and a rumble gamepad that records what it is sent.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception exception) => Console.Error.WriteLine("Exception: " + exception);
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        // Reads Resources/<path>.txt beside the built program.
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (typeof(T) != typeof(TextAsset) || !File.Exists(file))
                return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static readonly HashSet<string> down = new HashSet<string>();
        static readonly HashSet<string> held = new HashSet<string>();

        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
        public static bool GetButtonDown(string buttonName) => down.Contains(buttonName);
        public static bool GetButton(string buttonName) => down.Contains(buttonName) || held.Contains(buttonName);

        // The host's side: an axis value, a button down for the next frame, a button held until released.
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
        public static void Press(string buttonName) => down.Add(buttonName);

        public static void Hold(string buttonName, bool value)
        {
            if (value)
                held.Add(buttonName);
            else
                held.Remove(buttonName);
        }

        internal static void EndFrame() => down.Clear();

        internal static void Clear()
        {
            axes.Clear();
            down.Clear();
            held.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "";

        public static Scene GetActiveScene() => new Scene { name = active };

        // Scenes are not written: the objects of the old scene, except those kept with
        // DontDestroyOnLoad, go at the end of the frame and the new one starts empty.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject go in Frames.objects.ToArray())
                if (!go.asset && !go.kept && go.transform.parent is null)
                    Object.Destroy(go);
            active = sceneName;
        }
    }
}

namespace UnityEngine.InputSystem
{
    public class Gamepad
    {
        // Set by the host when a pad is connected.
        public static Gamepad current { get; set; }

        public float lowFrequency { get; private set; }
        public float highFrequency { get; private set; }

        public void SetMotorSpeeds(float lowFrequency, float highFrequency)
        {
            this.lowFrequency = lowFrequency;
            this.highFrequency = highFrequency;
        }
    }
}
