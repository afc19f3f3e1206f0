using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlarmGridHost;
using ElleLix.Visualization.GraphicLibraryPublic;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // Editor jobs as hosts/AlarmGridHost --design does them: the design form (grid on the design site, toolbox,
    // Translate, Save).
    public class EditorJobsTests
    {
        // The editor's toolbox shows the grid's entry; Translate gives the grid the headers of a language from
        // the translations file, also over another language's, and Save keeps them: the saved configuration opens with them.
        [Fact]
        public void Translate_KeptBySave()
        {
            string dir = Path.Combine(Path.GetTempPath(), "editorjobs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                using (DesignForm form = new DesignForm(Path.Combine(dir, "config.xml")))
                {
                    ToolStripLabel entry = form.Controls.OfType<ToolStrip>().SelectMany(t => t.Items.OfType<ToolStripLabel>()).Single();
                    Assert.Equal("Alarm Grid", entry.Text);
                    Assert.NotNull(entry.Image);

                    form.Translate("de");
                    form.Translate("fr");
                    form.Save();
                }
                using (DesignForm copy = new DesignForm(Path.Combine(dir, "config.xml")))
                {
                    ((IWellKnownClientControl)copy.Grid).GetLocalizedContent(out Dictionary<int, string> content);
                    Assert.Contains("État", content.Values);
                    Assert.DoesNotContain("Zustand", content.Values);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
