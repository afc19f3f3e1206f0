using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Which limit band the editor stands for, and the event that tells the properties form the
    /// limit was edited (visibility check boxes or either pen).
    /// </summary>
    internal partial class aaTrendLimitEditor
    {
        public TrendLimitBandEnum LimitBand { get; set; }

        public event LimitChangedEventHandler LimitChanged;

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            chkLimitVisible.CheckedChanged += new EventHandler(limit_Changed);
            chkLimitExcursionVisible.CheckedChanged += new EventHandler(limit_Changed);
            limitPen.PenChanged += new PenChangedEventHandler(limit_Changed);
            excursionPen.PenChanged += new PenChangedEventHandler(limit_Changed);
        }

        private void limit_Changed(object sender, EventArgs e)
        {
            if (LimitChanged != null)
            {
                LimitChanged(this, EventArgs.Empty);
            }
        }
    }
}
