using System;
using System.Collections.Generic;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid.Properties;

namespace ElleLix.AlarmGrid.UI.UnredoEntity
{
    /// <summary>
    /// The entity class of Columns Detail Control.It contains customized columns and sort status.
    /// </summary>
    public class ColumnsDetailEntity : ICloneable, IDisposable
    {

        #region ICloneable 成员

        /// <summary>
        /// Return a new ColumnsDetailEntity instance clone of this class.
        /// </summary>
        /// <returns>A instance of ColumnsDetailEntity</returns>
        public object Clone()
        {
            // A null ColumnList stays null on the copy. Otherwise each Column is cloned, so
            // editing the copy leaves this snapshot unchanged.
            ColumnsDetailEntity retval = new ColumnsDetailEntity();
            if (this.ColumnList != null)
            {
                retval.ColumnList = new List<Column>();
                foreach (Column item in this.ColumnList)
                {
                    retval.ColumnList.Add((Column)item.Clone());
                }
            }
            if (this.SortColumn != null)
            {
                retval.SortColumn = (SortColumn)this.SortColumn.Clone();
            }
            if (this.SortOrder != null)
            {
                retval.SortOrder = (SortOrder)this.SortOrder.Clone();
            }
            return retval;
        }

        #endregion

        private List<Column> m_columnList;
        /// <summary>
        /// Gets or sets the column list.
        /// </summary>
        /// <value>The column list.</value>
        public List<Column> ColumnList
        {
            get { return m_columnList; }
            set { m_columnList = value; }
        }

        private ElleLix.AlarmGrid.UI.Grid.Properties.SortColumn m_sortcolumn;
        /// <summary>
        /// Gets or sets the SortColumn.
        /// </summary>
        /// <value>The SortColumn.</value>
        public ElleLix.AlarmGrid.UI.Grid.Properties.SortColumn SortColumn
        {
            get { return m_sortcolumn; }
            set { m_sortcolumn = value; }
        }

        private ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder m_sortorder;
        /// <summary>
        /// Gets or sets the SortOrder.
        /// </summary>
        /// <value>The sortorder.</value>
        public ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder SortOrder
        {
            get { return m_sortorder; }
            set { m_sortorder = value; }
        }

        #region IDisposable 成员

        /// <summary>
        /// Releases the resource used in this class.
        /// </summary>
        public void Dispose()
        {
            // The setter keeps the caller's list reference, so Clear empties that list for every
            // holder. The sort objects are only released, not disposed.
            if (ColumnList != null)
            {
                ColumnList.Clear();
                ColumnList = null;
            }
            if (SortColumn != null)
            {
                SortColumn = null;
            }
            if (SortOrder != null)
            {
                SortOrder = null;
            }
        }

        #endregion
    }
}
