// Stand-in for Unity's UI (UnityEngine.UI): the graphics the level's scripts write to.
namespace UnityEngine.UI
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    public class Graphic : Behaviour
    {
        public Color color;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Text : Graphic
    {
        public string text;
        public HorizontalWrapMode horizontalOverflow;
    }

    public class Image : Graphic { }
}
