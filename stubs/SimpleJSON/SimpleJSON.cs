/* Stand-in for the SimpleJSON library: JSON.Parse and JSONNode, handing on to System.Text.Json.
   A missing key reads as a placeholder node that compares == null, reads 0 as a number and null as a string. */
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string text)
        {
            using (JsonDocument document = JsonDocument.Parse(text))
            {
                return new JSONNode(document.RootElement.Clone(), false);
            }
        }
    }

    public class JSONNode
    {
        private static readonly JSONNode Missing = new JSONNode(default(JsonElement), true);

        private readonly JsonElement _element;
        private readonly bool _missing;

        internal JSONNode(JsonElement element, bool missing)
        {
            _element = element;
            _missing = missing;
        }

        public JSONNode this[string key]
        {
            get
            {
                if (!_missing && _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty(key, out JsonElement child))
                {
                    // Each read builds a new node, so two reads of the same key give nodes that
                    // compare unequal here. SimpleJSON hands back the stored child each time, so
                    // its reads compare equal.
                    return new JSONNode(child, false);
                }
                return Missing;
            }
        }

        private string Text
        {
            get
            {
                if (_missing)
                {
                    return null;
                }
                return _element.ValueKind == JsonValueKind.String ? _element.GetString() : _element.GetRawText();
            }
        }

        public int AsInt
        {
            get
            {
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double value) ? (int)value : 0;
            }
        }

        public float AsFloat
        {
            get
            {
                return float.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value) ? value : 0f;
            }
        }

        public static implicit operator string(JSONNode node)
        {
            return node?.Text;
        }

        public static implicit operator JSONNode(string text)
        {
            return text == null ? null : new JSONNode(JsonSerializer.SerializeToElement(text), false);
        }

        public static bool operator ==(JSONNode node, object other)
        {
            if (other is null)
            {
                return node is null || node._missing;
            }
            if (node is null)
            {
                return other is JSONNode otherNode && otherNode._missing;
            }
            return ReferenceEquals(node, other);
        }

        public static bool operator !=(JSONNode node, object other)
        {
            return !(node == other);
        }

        public override bool Equals(object other)
        {
            return this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
