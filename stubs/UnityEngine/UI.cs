// Stand-in for Unity's UI components (UnityEngine.UI), not Unity itself: they hold what they would show.
namespace UnityEngine.UI
{
    public class Image : Behaviour { public Sprite sprite; }
    public class Text : Behaviour { public string text = ""; }
    public class Slider : Behaviour { public float value; }
    public class InputField : Behaviour { public string text = ""; }
}
