// Stand-in for Unity's UI package (UnityEngine.UI): only the parts of Text, Slider, Image and
// Button that the game's scripts and the example host use.
namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class Button : Component { }

    /// <summary>Setting the value runs onValueChanged, as a moved slider does.</summary>
    public class Slider : Component
    {
        float current;
        public System.Action<float> onValueChanged;

        public float value
        {
            get => current;
            set
            {
                current = value;
                onValueChanged?.Invoke(value);
            }
        }
    }
}
