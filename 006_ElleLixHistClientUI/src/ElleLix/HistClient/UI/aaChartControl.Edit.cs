using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Adding, removing and clearing pens, and the edit commands (paste tags, delete pens).
    /// </summary>
    public partial class aaChartControl
    {
        /// <summary>Colours taken by pens loaded in dimension-colour mode; new pens avoid them.</summary>
        private readonly List<Color> m_usedDimensionColors = new List<Color>();

        /// <summary>
        /// Puts the pens on the chart: a series each, styled from the pen, rows in the pen list, the
        /// added event, then the stacking and time-range offset are recomputed.
        /// </summary>
        public void AddRange(ITrendItemImpl[] trendItems)
        {
            AddRTTRange(trendItems, null);
        }

        public void AddTags(aaTag[] tags)
        {
            AddTrendItems(tags);
        }

        /// <summary>
        /// Makes a pen for each tag with the next default pen (one whose colour is not yet on the
        /// chart, if any), the default precision and format, adds them as one undo step, selects
        /// the last one and refreshes when the refresh mode asks for it.
        /// </summary>
        /// <returns>The last pen added; null when there were no tags.</returns>
        private aaTrendItem AddTrendItems(aaTag[] tags)
        {
            if (tags == null || tags.Length == 0)
            {
                return null;
            }
            aaPenProperties[] defaultPens = OptionsInternal.DefaultPens;
            List<Color> usedColors = new List<Color>(m_usedDimensionColors);
            foreach (aaTrendItem item in Items)
            {
                usedColors.Add(item.PenColor);
            }

            aaTrendItem[] newItems = new aaTrendItem[tags.Length];
            for (int i = 0; i < tags.Length; i++)
            {
                aaPenProperties pen = NextDefaultPen(defaultPens, usedColors, Items.Length + i);
                usedColors.Add(pen.Color);
                newItems[i] = new aaTrendItem(this, tags[i], pen, Options.DecimalPlaces, Options.TrendValueFormat, Options.AutoPrecision);
            }

            bool oldConsol = UndoConsolidationStart();
            try
            {
                AddRange(newItems);
                if (LiveMode)
                {
                    foreach (aaTrendItem item in newItems)
                    {
                        item.ItemMustRefreshLiveStartAndCycle = item.ItemRetrievalMode != aaRetrievalMode.LiveReplay;
                    }
                }
                SelectedItem = newItems[newItems.Length - 1];
                if (AutoRefreshMode == aaTrendRefreshMode.OnBoth || AutoRefreshMode == aaTrendRefreshMode.OnAddTags)
                {
                    UpdateTrendItems();
                    RefreshData();
                }
            }
            finally
            {
                UndoConsolidationEnd(oldConsol);
            }
            return newItems[newItems.Length - 1];
        }

        private static aaPenProperties NextDefaultPen(aaPenProperties[] defaultPens, List<Color> usedColors, int position)
        {
            foreach (aaPenProperties pen in defaultPens)
            {
                if (!usedColors.Contains(pen.Color))
                {
                    return pen;
                }
            }
            return defaultPens[position % defaultPens.Length];
        }

        private void AddDimensionColorToUsedColorList(Color color)
        {
            if (!m_usedDimensionColors.Contains(color))
            {
                m_usedDimensionColors.Add(color);
            }
        }

        /// <summary>
        /// Takes the pen off the chart and the list; pens that plotted against it in the XY plot
        /// lose their X pen, and the X pen positions after it move up by one.
        /// </summary>
        public void Remove(ITrendItemImpl trendItem)
        {
            aaTrendItem removed = trendItem as aaTrendItem;
            int removedIndex = GetSortIndependentIndex(trendItem);
            if (removed == null || removedIndex < 0)
            {
                return;
            }
            foreach (aaTrendItem item in SortIndependentItems)
            {
                if (item.XAxisTrendItemIndex == removedIndex)
                {
                    item.XAxisTrendItemIndex = -1;
                }
                else if (item.XAxisTrendItemIndex > removedIndex)
                {
                    item.XAxisTrendItemIndex--;
                }
            }
            trendItemsList.Remove(removed);
            RemoveTrendItemFromTrend(removed);
            if (OnTrendItemRemoved != null)
            {
                OnTrendItemRemoved(this, removed);
            }
            if (!Connecting)
            {
                Dirty = true;
            }
        }

        /// <summary>Removes every pen (as one undo step).</summary>
        public void Clear()
        {
            ITrendItemImpl[] items = Items;
            if (items.Length == 0)
            {
                return;
            }
            bool oldConsol = UndoConsolidationStart();
            foreach (ITrendItemImpl item in items)
            {
                Remove(item);
            }
            m_usedDimensionColors.Clear();
            UndoConsolidationEnd(oldConsol);
        }

        /// <summary>Removes the selected pens (as one undo step).</summary>
        public void RemoveSelected()
        {
            bool oldConsol = UndoConsolidationStart();
            foreach (ITrendItemImpl item in SelectedItems)
            {
                Remove(item);
            }
            UndoConsolidationEnd(oldConsol);
            SelectedItemChanged();
        }

        /// <summary>Something changed outside the chart's own setters: record it as an edit.</summary>
        public void CheckChanged()
        {
            Dirty = true;
        }

        /// <summary>
        /// Reads each pen's tag definition from its server again (type, units, range, limits) and
        /// shows it in the list and on the value axis.
        /// </summary>
        private void UpdateTrendItems()
        {
            foreach (aaTrendItem item in Items)
            {
                if (item.Tag != null && item.Tag.Server != null && item.Tag.Server.LoggedOn)
                {
                    item.Tag.FillIn();
                }
            }
            trendItemsList.UpdateItems();
            SetValueAxisGridAndLabels();
        }

        private bool CanDelete
        {
            get { return AllowGridEditing && SelectedItems.Length > 0; }
        }

        /// <summary>True when the clipboard holds a tag list from the tag picker.</summary>
        private bool CanPaste
        {
            get
            {
                try
                {
                    IDataObject data = Clipboard.GetDataObject();
                    return data != null && data.GetDataPresent(aaTagPicker.TagPickerTagListDragFormat);
                }
                catch (Exception ex)
                {
                    Logger.LogError("Unable to check clipboard: " + ex.Message);
                    return false;
                }
            }
        }

        /// <summary>Adds the tags of the tag list on the clipboard.</summary>
        private void Paste()
        {
            if (CanPaste)
            {
                AddTagsFromDataObject(Clipboard.GetDataObject());
            }
        }

        private void Delete()
        {
            if (CanDelete)
            {
                RemoveSelected();
            }
        }
    }
}
