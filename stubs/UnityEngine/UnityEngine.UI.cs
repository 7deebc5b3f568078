// Stands in for the Unity engine's UI module: images and texts hold what they would draw.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Material material;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color;
    }
}
