/*
 * Holds one parse tree node: operator text, column name, value text, and child nodes for and/or
 * groups. BuildFilterNode converts the tree recursively. Nodes whose operator text builds an
 * AndOrOper become FilterAndOrNode parents of their converted children. All others become
 * validated FilterCompareNode leaves bound to a real Column.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using System;
using System.Collections.Generic;


namespace ElleLix.AlarmGrid.Entity.Filter
{
    using ElleLix.AlarmGrid.Entity.Configuration;

    public class ParseNode
    {
        private string m_NodeString;
        public string NodeString
        {
            get
            {
                return m_NodeString;
            }
            set
            {
                m_NodeString = value;
            }
        }

        public List<ParseNode> ChildNodes
        {
            get
            {
                return m_ChildNodes;
            }
            set
            {
                m_ChildNodes = value;
            }
        }

        private List<ParseNode> m_ChildNodes = new List<ParseNode>();

        public string Column
        {
            get
            {
                return m_column;
            }
            set
            {
                m_column = value;
            }
        }

        public string Oper
        {
            get
            {
                return m_oper;
            }
            set
            {
                m_oper = value;
            }
        }

        public string Value
        {
            get
            {
                return m_value;
            }
            set
            {
                m_value = value;
            }
        }

        private string m_column;
        private string m_oper;
        private string m_value;
        public ParseNode(string column, string oper, string value)
        {
            m_column = column;
            m_oper = oper;
            m_value = value;
        }

        public FilterNode BuildFilterNode(List<Column> columns)
        {
            // Exact type test: an operator derived from AndOrOper, or a null operator, takes the
            // comparison path.
            Oper curOper = FilterNodeFactory.CreateInstance().BuildOper(this.Oper);
            if (curOper != null && curOper.GetType() == typeof(AndOrOper))
            {
                FilterAndOrNode node = new FilterAndOrNode();
                node.Oper = curOper;
                foreach (ParseNode pnode in ChildNodes)
                {
                    node.AddChild(pnode.BuildFilterNode(columns));
                }
                return node;
            }
            else
            {
                // Children of a comparison node are not converted.
                FilterCompareNode node = new FilterCompareNode();
                // The column name must match a supplied column, otherwise InvalidColumnException
                // stops the whole build.
                Column curColumn = FilterNodeFactory.CreateInstance().GetColumn(columns, Column);
                if (curColumn == null)
                    throw new InvalidColumnException(Column);
                node.NodeColumn = curColumn;
                // A null Value leaves NodeValue unset; other values lose every apostrophe and
                // outer whitespace, so " 'abc' " becomes abc.
                if (Value != null)
                {
                    if (curColumn.Type == ColumnType.Time)
                    {
                        // Time values must match yyyy-MM-dd HH:mm:ss exactly or ParseExact throws
                        // FormatException; the stored text is the DateTime's default ToString
                        // form, which follows the current culture.
                        DateTime dt = DateTime.ParseExact(Value.Replace("'", "").Trim(), "yyyy-MM-dd HH:mm:ss", Util.GetDefaultCultureInfo().DateTimeFormat);
                        node.NodeValue = dt.ToString();
                    }
                    else
                        node.NodeValue = Value.Replace("'", "").Trim();
                }
                node.Oper = curOper;
                // Validate runs only after column, value and operator are all set.
                node.Validate();
                return node;
            }

        }
    }
}
