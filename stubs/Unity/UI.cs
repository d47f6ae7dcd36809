// Stand-in for Unity's UI components (UnityEngine.UI): a label and a toggle, as data the start prints.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
        public Color color = new Color(0, 0, 0, 1);
    }

    public class Toggle : Component
    {
        public bool isOn;
    }
}
