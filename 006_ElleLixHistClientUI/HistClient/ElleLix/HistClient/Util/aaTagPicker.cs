using System;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The drag-and-drop format of the tag picker's tag list: a text whose first line is the
    /// server name and each further line a tag name.
    /// </summary>
    public static class aaTagPicker
    {
        public static readonly string TagPickerTagListDragFormat = "aaTagPickerTagList";

        /// <summary>The server of the dragged tags; empty when the data holds no tag list.</summary>
        public static string GetServerFromTagList(IDataObject data)
        {
            string[] lines = GetLines(data);
            return lines.Length > 0 ? lines[0] : string.Empty;
        }

        /// <summary>The dragged tag names; never null.</summary>
        public static string[] GetTagsFromTagList(IDataObject data)
        {
            string[] lines = GetLines(data);
            if (lines.Length < 2)
            {
                return new string[0];
            }
            string[] tags = new string[lines.Length - 1];
            Array.Copy(lines, 1, tags, 0, tags.Length);
            return tags;
        }

        private static string[] GetLines(IDataObject data)
        {
            string text = data == null ? null : data.GetData(TagPickerTagListDragFormat) as string;
            if (string.IsNullOrEmpty(text))
            {
                return new string[0];
            }
            return text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
        }
    }
}
