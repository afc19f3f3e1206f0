// Start of 005: a value from the runtime site's tag file, "value[|quality]": a number is a Double, anything else a
// String; the quality is Good unless named (Good, Uncertain, Bad, Initializing, Unknown).
using System;
using System.Globalization;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class TagValue : IData, IQuality
    {
        private readonly string text;
        private readonly double number;

        public TagValue(string entry)
        {
            int bar = entry.IndexOf('|');
            text = bar < 0 ? entry : entry.Substring(0, bar);
            GraphicLibraryQuality = bar < 0 ? GraphicLibraryQuality.Good
                : (GraphicLibraryQuality)Enum.Parse(typeof(GraphicLibraryQuality), entry.Substring(bar + 1), true);
            DataType = double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number)
                ? aaDataType.aaDataType_Double : aaDataType.aaDataType_String;
        }

        public aaDataType DataType { get; }
        public bool IsArray => false;
        public Array Array => null;
        public int Integer => (int)number;
        public float Float => (float)number;
        public double Double => number;
        public string String => text;
        public GraphicLibraryQuality GraphicLibraryQuality { get; }
    }
}
