// Stand-in for Unity's UI package (UnityEngine.UI): Graphic, Image, Text, Selectable and Button, with
// only the members the game's scripts call. Nothing is drawn; the host reads the values.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition { None, ColorTint }

        public bool interactable = true;
        public Transition transition = Transition.ColorTint;
    }

    public class Button : Selectable { }
}
