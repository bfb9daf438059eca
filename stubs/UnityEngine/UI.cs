// Stand-in for the Unity engine: the UI components the scripts set.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Text : Component
    {
        public string text = "";
    }
}
