using System;

namespace ElleLix.HistClient.TagPicker
{
    /// <summary>The cell whose text an in-place edit changed: the item's index and the sub-item's.</summary>
    public class SubItemChangedEventArgs : EventArgs
    {
        private readonly int m_row;
        private readonly int m_column;

        public SubItemChangedEventArgs(int row, int column)
        {
            m_row = row;
            m_column = column;
        }

        public int Row
        {
            get { return m_row; }
        }

        public int Column
        {
            get { return m_column; }
        }
    }
}
