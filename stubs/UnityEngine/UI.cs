/* Stand-in for UnityEngine.UI: the UI components hold their state (text, color, value); nothing is drawn. */
using System;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
    }

    public class Text : Graphic
    {
        public string text { get; set; } = "";
    }

    public class Image : Graphic
    {
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Slider : MonoBehaviour
    {
        private float _value;

        public float value
        {
            get { return _value; }
            // Fixed to 0 to 1 here; Unity's Slider clamps to its minValue and maxValue.
            set { _value = Math.Clamp(value, 0f, 1f); }
        }
    }

    public class Toggle : MonoBehaviour
    {
    }

    public class InputField : MonoBehaviour
    {
    }

    public class HorizontalLayoutGroup : MonoBehaviour
    {
    }
}
