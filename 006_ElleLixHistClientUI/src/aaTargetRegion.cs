using System;
using System.IO;
using System.Collections;
using System.Security;
using System.Security.Permissions;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using System.Data;

using ElleLix.HistClient;
using ElleLix.HistClient.Util;
using ElleLix.Diagnostics;

using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    // Target Region consists of a set of horizontal bands.  Different target
    // regions have different rules for how the bands can be set up - for instance
    // the HighLow target has bands with High and Low numbers, whereas the ExpectedSetpoint
    // target has bands with expected, low, high, and setpoint numbers.  Each target
    // region has a unique XML tag and so on.
    //
    // Target region objects should be very similar/simple data constructs, except
    // for the drawing routine which is implemented polymorphically.

    public abstract class aaTargetRegion
    {
        // The elements (bands) in this target region.
        private System.Collections.ArrayList m_elements;

        #region Subclasses should implement these methods

        protected abstract string XmlElementName { get; }

        public abstract aaTargetRegion CreateInstance();

        protected abstract ITargetRegionElement CreateElement();

        protected abstract void DetermineSeparators(string[,] data, ref char decimalSeparator, ref char timeSeparator);

        public abstract int NumberOfColumns { get; }

        public abstract string[] GetColumnNames();

        public abstract string[] GetColumnEditingPrompts();

        public abstract void Draw(ChartGraphics g, ITrendItemImpl item);

        public abstract void AnnunciateExcursions(ITrendItemImpl item, bool restoreColor);

        #endregion

        protected aaTargetRegion()
        {
            m_elements = new ArrayList();
        }

        public override bool Equals(object obj)
        {
            const bool stillEqual = true;
            const bool notEqual = false;
            aaTargetRegion other;

            if (obj == null)
            {
                return notEqual;
            }

            if (this == obj)
            {
                return stillEqual;
            }

            // The exact runtime types must match, so two different target region kinds are never
            // equal even when both are empty.
            if (GetType() != obj.GetType())
            {
                return notEqual;
            }

            // This works because we have already checked to ensure all
            // subclasses of aaTargetRegion.
            other = obj as aaTargetRegion;

            // Make sure we have the same number of elements and that
            // they are all -also- equal
            if (this.Count != other.Count) return notEqual;
            for (int i = 0; i < this.Count; i++)
            {
                // Elements are compared in order, so the same bands in a different order are not
                // equal.
                if (!object.Equals(this.m_elements[i], other.m_elements[i])) return notEqual;
            }

            return stillEqual;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region Accessor methods

        // List should only be modified by this class, as we have historically
        // given it's accessor public visibility - to support some cut, copy
        // and paste editing while in the dialog.
        public ArrayList Elements
        {
            get { return m_elements; }
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException for an index outside 0..Count-1.
        /// </summary>
        public ITargetRegionElement Element(int index)
        {
            return (ITargetRegionElement)m_elements[index];
        }

        public int Count
        {
            get { return m_elements.Count; }
        }

        public bool IsEmpty
        {
            get { return (Count == 0); }
        }

        #endregion

        // Do a polymorphic deep copy of self - all elements should be properly copied
        // as well (polymorphically).
        public aaTargetRegion Copy()
        {
            // CreateInstance supplies the same subclass, and every element is copied through its
            // own Copy, so the new region shares no elements with this one.
            aaTargetRegion region = this.CreateInstance();
            foreach (ITargetRegionElement xelem in m_elements)
            {
                region.m_elements.Add(xelem.Copy());
            }
            return region;
        }

        private void ReplaceRegion(aaTargetRegion region)
        {
            // Clears first, then adds copies, so the passed region keeps its own elements.
            m_elements.Clear();
            foreach (ITargetRegionElement xelem in region.m_elements)
            {
                m_elements.Add(xelem.Copy());
            }
        }

        public ITargetRegionElement AddEmptyElement()
        {
            ITargetRegionElement elem = CreateElement();
            m_elements.Add(elem);
            return elem;
        }

        public void RemoveElements(int first, int last)
        {
            // Removes from the highest index down so that earlier indexes are not shifted by each
            // RemoveAt. Both ends are inclusive.
            for (int i = last; i >= first; i--)
            {
                m_elements.RemoveAt(i);
            }
        }

        #region Clipboard stuff

        [PermissionSet(SecurityAction.Demand, Name = "Execution"),
         UIPermission(SecurityAction.Assert, Clipboard = UIPermissionClipboard.AllClipboard)]
        public void CopyToClipboard(int first, int last)
        {
            try
            {
                // Two formats are offered. The CSV format carries a UTF-8 stream that uses the
                // culture's list separator, and the plain text format uses tabs. Every value is
                // wrapped in double quotes.
                using (MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(ToCSV(first, last, Application.CurrentCulture.TextInfo.ListSeparator))))
                {
                    DataObject dataObject = new DataObject();
                    dataObject.SetData(DataFormats.CommaSeparatedValue, stream);
                    dataObject.SetData(ToCSV(first, last, "\t"));

                    // Passing true keeps the data on the clipboard after the application exits.
                    Clipboard.SetDataObject(dataObject, true);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and not rethrown, so a failed copy leaves the caller without
                // any error.
                Logger.LogError("Unable to copy to clipboard: " + ex.ToString());
            }
        }

        private string ToCSV(int first, int last, string listSeparator)
        {
            StringBuilder sb = new StringBuilder();

            // Both first and last are inclusive, and every row ends with Environment.NewLine.
            for (int l = first; l <= last; l++)
            {
                StringBuilder lineData = new StringBuilder();
                string[] values = ((ITargetRegionElement)m_elements[l]).GetData();
                foreach (string s in values)
                {
                    if (lineData.Length > 0)
                    {
                        lineData.Append(listSeparator);
                    }
                    lineData.Append(aaCSVParser.WrapInDoubleQuotes(s));
                }
                sb.Append(lineData).Append(Environment.NewLine);
            }

            return sb.ToString();
        }

        public void InsertRegion(aaTargetRegion region, int index)
        {
            if (region != null)
            {
                foreach (object obj in region.m_elements)
                {
                    // Advancing index keeps the inserted elements in their source order. The same
                    // element objects are inserted, not copies, so the source region should not be
                    // edited afterwards.
                    m_elements.Insert(index++, obj);
                }
            }
        }

        [PermissionSet(SecurityAction.Demand, Name = "Execution"),
         UIPermission(SecurityAction.Assert, Clipboard = UIPermissionClipboard.AllClipboard)]
        public aaTargetRegion GetRegionFromClipboard(ref string errorMessage)
        {
            Stream stream = null;

            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                // The CSV format is preferred, with plain text as the fallback. When neither
                // format is present, null is returned and errorMessage is left untouched.
                if (dataObject.GetDataPresent(DataFormats.CommaSeparatedValue))
                {
                    stream = dataObject.GetData(DataFormats.CommaSeparatedValue) as Stream;
                    if (stream == null)
                    {
                        Logger.LogWarning("Clipboard data problem: CSV");
                    }
                }

                if (stream == null)
                {
                    if (dataObject.GetDataPresent(DataFormats.Text))
                    {
                        string data = dataObject.GetData(DataFormats.Text) as string;
                        if (data == null)
                        {
                            errorMessage = "Clipboard data problem: Text";
                            return null;
                        }
                        stream = new MemoryStream(Encoding.UTF8.GetBytes(data));
                    }
                    else
                    {
                        return null;
                    }
                }

                IList lines = aaCSVParser.ReadStream(new StreamReader(stream));
                int lastLine = lines.Count - 1;
                // A final line holding only "\0" is dropped before parsing so that it does not
                // turn into an extra band.
                if (lastLine >= 0 && "\0".Equals(lines[lastLine])) lines.RemoveAt(lastLine);
                stream.Dispose();

                // The result is a new region and this one is not changed; the caller decides where
                // to insert it.
                return LoadFromCSV(lines);
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing returns null and puts the exception message
                // in errorMessage.
                errorMessage = ex.Message;
            }

            return null;
        }

        [PermissionSet(SecurityAction.Demand, Name = "Execution"),
         UIPermission(SecurityAction.Assert, Clipboard = UIPermissionClipboard.AllClipboard)]
        public bool AnythingToPaste()
        {
            try
            {
                IDataObject dataObject = Clipboard.GetDataObject();
                return (dataObject.GetDataPresent(DataFormats.CommaSeparatedValue) || dataObject.GetDataPresent(DataFormats.Text));
            }
            catch (Exception ex)
            {
                Logger.LogError("Unable to check clipboard: " + ex.ToString());
            }

            // Also reached when the clipboard cannot be queried, so paste is simply reported as
            // unavailable.
            return false;
        }

        #endregion

        // Performs the translation on the elements selected in the dialog's list box.
        // Optimizes for empty translation (amount == 0) and out of range elements.  If the
        // translation succeeds, the selected elements are also translated.
        // 
        // Note, this doesn't need to be polymorphic as it depends only on the data list
        // ArrayList's insert/delete functions.  There doesn't appear to be overhead involved
        // with this approach - figure it will be at most a few hundred target entries
        // that the user can configure.  In alternative implementations, I could see necessity
        // for polymorphism here as the translation function had a lot of code in it.

        public bool CanMove(int amount, int first, int last)
        {
            // The whole block first..last must stay inside 0..Count-1 after shifting by amount.
            // With Count 6, rows 1..2 can move by -1 but not -2, and by +3 but not +4.
            return first + amount >= 0 && last + amount < Count;
        }

        /// <summary>
        /// Nothing changes and false is returned when amount is zero or CanMove rejects the range;
        /// on success first and last are shifted by amount so the caller's selection follows the
        /// moved block.
        /// </summary>
        public bool Move(int amount, ref int first, ref int last)
        {
            if (amount != 0 && CanMove(amount, first, last))
            {
                if (amount < 0)
                {
                    for (int i = first + amount; i < first; i++)
                    {
                        object obj = m_elements[first + amount];
                        m_elements.RemoveAt(first + amount);
                        m_elements.Insert(last, obj);
                    }
                }
                else
                {
                    for (int i = last + 1; i <= last + amount; i++)
                    {
                        object obj = m_elements[i];
                        m_elements.RemoveAt(i);
                        m_elements.Insert(first + (i - last - 1), obj);
                    }
                }

                first += amount;
                last += amount;

                return true;
            }

            return false;
        }

        public bool LoadFromFile(string filename, ref string errorMessage)
        {
            try
            {
                // LoadFromCSV builds a separate region, so a parse exception leaves the current
                // elements untouched. ReplaceRegion then swaps in copies only once parsing has
                // succeeded.
                ReplaceRegion(LoadFromCSV(aaCSVParser.ReadFile(filename)));
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return false;
        }

        public bool LoadFromSource(string source, ref string errorMessage)
        {
            try
            {
                ReplaceRegion(LoadFromCSV(aaCSVParser.ReadSource(source)));
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }

            return false;
        }

        private aaTargetRegion LoadFromCSV(IList lines)
        {
            // The list separator is worked out from the lines before the header row is removed, so
            // the header check uses the right separator.
            char listSeparator = aaCSVParser.DetermineListSeparator(lines, this.NumberOfColumns);
            aaCSVParser.RemoveHeaderRow(lines, listSeparator);

            string[,] data = aaCSVParser.ConvertToArray(lines, this.NumberOfColumns, listSeparator);

            string cultureSeparator = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            // The culture's separator is used only when it is one character long; otherwise it
            // falls back to '.' for decimals and ':' for times. DetermineSeparators gets the
            // parsed data and may change either value.
            char decimalSeparator = cultureSeparator.Length == 1 ? cultureSeparator[0] : '.';
            cultureSeparator = Application.CurrentCulture.DateTimeFormat.TimeSeparator;
            char timeSeparator = cultureSeparator.Length == 1 ? cultureSeparator[0] : ':';
            DetermineSeparators(data, ref decimalSeparator, ref timeSeparator);

            aaTargetRegion region = CreateInstance();
            // Each row of data becomes one element, in row order.
            for (int i = 0; i < data.GetLength(0); i++)
            {
                ITargetRegionElement elem = region.CreateElement();
                elem.ParseCSV(data, i, decimalSeparator, timeSeparator);
                region.m_elements.Add(elem);
            }
            return region;
        }

        // Create a target region from the xml data.
        public static aaTargetRegion FromXml(XmlElement element, aaTargetRegion region)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            if (region == null)
            {
                throw new ArgumentNullException("region");
            }

            // Existing elements are cleared even when the XML holds no matching children.
            region.m_elements.Clear();

            // Only direct children named by this subclass's XmlElementName are read. Children with
            // other names are ignored.
            XmlNodeList list = element.SelectNodes(region.XmlElementName);

            foreach (XmlNode elem in list)
            {
                region.Elements.Add(region.CreateElement().FromXml(new aaXmlTools((XmlElement)elem)));
            }

            // A region with no elements is reported as null, not as an empty region. The passed
            // region has still been cleared.
            return region.Count > 0 ? region : null;
        }

        // Serialize the target region to xml
        public static void ToXml(aaTargetRegion region, aaXmlTools xml)
        {
            if (xml == null)
            {
                throw new ArgumentNullException("xml");
            }

            // A null region writes nothing. One child element is added per band, in list order.
            if (region != null)
            {
                foreach (object obj in region.m_elements)
                {
                    ((ITargetRegionElement)obj).ToXml(xml.AddChildTool(region.XmlElementName));
                }
            }
        }
    }
}
