// Stand-in for the chart library (renderer): the custom labels of an axis.
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class CustomLabelsCollection : CollectionBase
    {
        internal CustomLabelsCollection()
        {
        }

        /// <summary>Adds a label in the first row, without a mark.</summary>
        public CustomLabel Add(double fromPosition, double toPosition, string text)
        {
            CustomLabel label = new CustomLabel(fromPosition, toPosition, text, LabelRow.First, LabelMark.None);
            Add(label);
            return label;
        }

        public void Add(CustomLabel label)
        {
            List.Add(label);
        }
    }
}
