// Stand-ins for the Unity packages the scripts use (not here): Tilemaps, the Universal Render
// Pipeline's 2D light and pixel-perfect camera, TextMeshPro text and the UI image. They keep the
// state the scripts set; nothing is drawn.
namespace UnityEngine.Tilemaps
{
    public class Tilemap : Component
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : Behaviour
    {
        public float intensity = 1f;
        public Vector3[] shapePath = new Vector3[4];
    }

    public class PixelPerfectCamera : Behaviour
    {
        public int refResolutionX = 320;
        public int refResolutionY = 180;
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }
}

// Namespaces the scripts only name in a using directive. A namespace with no type in it is not
// kept in the compiled assembly, so each holds one internal marker.
namespace UnityEngine.Events
{
    internal static class Marker { }
}

namespace UnityEngine.Rendering.Universal
{
    internal static class Marker { }
}

namespace TextJuicer
{
    internal static class Marker { }
}
