// Stand-in for the grid UI library's (Infragistics WinForms) UltraGridColumn: one field of the bound list (a
// property of the list items, or a column of a virtual data source) with its width, visibility, caption, format
// sort direction, row filter and grouping.
using System;
using System.ComponentModel;
using Infragistics.Win.UltraWinDataSource;

namespace Infragistics.Win.UltraWinGrid
{
    public class UltraGridColumn
    {
        private readonly UltraGridBand band;
        private PropertyDescriptor property;
        private UltraDataColumn dataColumn;
        private int width = 100;
        private bool hidden;
        private string format;

        internal UltraGridColumn(UltraGridBand band, PropertyDescriptor property)
            : this(band, property.Name)
        {
            this.property = property;
        }

        internal UltraGridColumn(UltraGridBand band, UltraDataColumn dataColumn)
            : this(band, dataColumn.Key)
        {
            this.dataColumn = dataColumn;
        }

        private UltraGridColumn(UltraGridBand band, string key)
        {
            this.band = band;
            Key = key;
            Header = new ColumnHeader(this);
        }

        internal UltraGridBase Grid
        {
            get { return band.Grid; }
        }

        internal ColumnFilter Filter
        {
            get { return band.GetFilter(Key); }
        }

        public string Key { get; }

        public Type DataType
        {
            get { return dataColumn != null ? dataColumn.DataType : property.PropertyType; }
        }

        /// <summary>.NET format string used for the cell text of formattable values.</summary>
        public string Format
        {
            get { return format; }
            set { format = value; Grid.OnLayoutChanged(); }
        }

        public ColumnHeader Header { get; }

        public bool Hidden
        {
            get { return hidden; }
            set { hidden = value; Grid.OnLayoutChanged(); }
        }

        /// <summary>Whether the rows are grouped by this column (the user picks such columns in the group-by box).</summary>
        public bool IsGroupByColumn
        {
            get { return band.GroupByKeys.Exists(k => string.Equals(k, Key, StringComparison.OrdinalIgnoreCase)); }
        }

        public SortIndicator SortIndicator { get; internal set; }

        public int Width
        {
            get { return width; }
            set { width = value; Grid.OnLayoutChanged(); }
        }

        internal bool ReadOnly
        {
            get { return property != null && property.IsReadOnly; }
        }

        /// <summary>Takes over the field of a freshly read column with the same key; keeps this column's settings.</summary>
        internal UltraGridColumn Rebind(UltraGridColumn fresh)
        {
            property = fresh.property;
            dataColumn = fresh.dataColumn;
            return this;
        }

        internal object GetValue(object listObject)
        {
            return dataColumn != null ? ((UltraDataRow)listObject)[Key] : property.GetValue(listObject);
        }

        internal void SetValue(object listObject, object value)
        {
            if (dataColumn != null)
            {
                ((UltraDataRow)listObject)[Key] = value;
            }
            else
            {
                property.SetValue(listObject, value);
            }
        }

        /// <summary>The cell text of a value: formatted with Format when it is formattable, empty for no value.</summary>
        internal string GetText(object value)
        {
            if (value == null || value is DBNull)
            {
                return string.Empty;
            }
            IFormattable formattable = value as IFormattable;
            if (formattable != null && !string.IsNullOrEmpty(format))
            {
                return formattable.ToString(format, null);
            }
            return Convert.ToString(value);
        }
    }
}
