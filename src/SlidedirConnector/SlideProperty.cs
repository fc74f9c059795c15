/*
 * One "key = value" entry of a slide's metadata, with the kind of its value.
 */
using System.Globalization;

namespace SlidedirConnector
{
    public class SlideProperty
    {
        public SlideProperty(string name, string value)
        {
            Name = name;
            Value = value;
            DataType = double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? "Number" : "Text";
        }

        public string Name { get; }

        public string Value { get; }

        public string DataType { get; }
    }
}
