// Plain stand-in for the Unity engine's UI controls: each only holds the value it shows.
namespace UnityEngine.UI
{
    public class Text : Component { public string text = ""; }

    public class Image : Component { public Color color = Color.white; }

    public class InputField : Component { public string text = ""; }

    public class Slider : Component { public float value; }
}
