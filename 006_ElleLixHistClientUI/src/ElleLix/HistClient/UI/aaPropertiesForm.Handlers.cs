using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The handlers the properties form's designer code wires to the background image button, the
    /// trace gradient, the XY scatter plot and annotation settings.
    /// </summary>
    internal partial class aaPropertiesForm
    {
        private void btnBrowseTrendBackImage_Click(object sender, EventArgs e)
        {
            btnBrowseImage_Click(sender, e);
        }

        /// <summary>The percentages only apply to a gradient.</summary>
        private void cboTraceGradientType_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool gradient = cboTraceGradientType.SelectedValue is aaTraceGradientType &&
                            (aaTraceGradientType)cboTraceGradientType.SelectedValue != aaTraceGradientType.None;
            lblTraceGradientStartingPercent.Enabled = nudTraceGradientStartingPercent.Enabled = gradient;
            lblTraceGradientEndingPercent.Enabled = nudTraceGradientEndingPercent.Enabled = gradient;
            PropertiesChanged(sender, e);
        }

        /// <summary>The excursion colour only applies when excursions are shown in a special colour.</summary>
        private void TargetRegionExcursionAnnunciationType_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool specialColor = cboTargetRegionExcursionAnnunciationType.SelectedValue is aaTargetRegionExcursionType &&
                                (aaTargetRegionExcursionType)cboTargetRegionExcursionAnnunciationType.SelectedValue == aaTargetRegionExcursionType.ShowWithSpecialColor;
            lblTargetRegionXYScatterPlotExcursionColor.Enabled = btnTargetRegionXYScatterPlotExcursionColor.Enabled = specialColor;
            PropertiesChanged(sender, e);
        }

        /// <summary>The colour button has already taken the chosen colour.</summary>
        private void ExcursionColor_Click(object sender, EventArgs e)
        {
            PropertiesChanged(sender, e);
        }

        private void chkAlwaysUseFull_CheckedChanged(object sender, EventArgs e)
        {
            PropertiesChanged(sender, e);
        }

        private void chkShowAnnotationsForAllUsers_CheckedChanged(object sender, EventArgs e)
        {
            PropertiesChanged(sender, e);
        }
    }
}
