// Stands in for Microsoft.Reporting.WinForms (the report viewer control), as TeamReportViewerForm uses it.
// It shows the report as plain text and exports it through ReportExport.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Reporting.WinForms
{
    /// <summary>
    /// Shows a server report and offers its export formats.
    /// </summary>
    public class ReportViewer : UserControl
    {
        private readonly TextBox reportText;
        private readonly ComboBox formatBox;

        public ReportViewer()
        {
            ServerReport = new ServerReport();
            reportText = new TextBox { Name = "reportText", Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false };
            formatBox = new ComboBox { Name = "formatBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(3, 3), Width = 100 };
            formatBox.Items.AddRange(ServerReport.Formats);
            formatBox.SelectedIndex = 0;
            Button exportButton = new Button { Name = "exportButton", Text = "Export", Location = new Point(108, 2) };
            exportButton.Click += (s, e) => Export((string)formatBox.SelectedItem);
            Panel bar = new Panel { Dock = DockStyle.Top, Height = 28 };
            bar.Controls.Add(formatBox);
            bar.Controls.Add(exportButton);
            Controls.Add(reportText);
            Controls.Add(bar);
        }

        /// <summary>
        /// Raised when the user exports the report; nothing more is done when it is cancelled or not.
        /// </summary>
        public event ExportEventHandler ReportExport;

        public ProcessingMode ProcessingMode { get; set; }

        public ServerReport ServerReport { get; private set; }

        public bool ShowBackButton { get; set; }

        public bool ShowDocumentMapButton { get; set; }

        public bool ShowFindControls { get; set; }

        public bool ShowPageNavigationControls { get; set; }

        public bool ShowPrintButton { get; set; }

        /// <summary>
        /// Drops the current report.
        /// </summary>
        public void Reset()
        {
            ServerReport = new ServerReport();
            reportText.Text = "";
        }

        /// <summary>
        /// Rendering is synchronous, so there is nothing to cancel.
        /// </summary>
        public void CancelRendering(int millisecondsTimeout)
        {
        }

        /// <summary>
        /// Shows the current report as text.
        /// </summary>
        public void RefreshReport()
        {
            reportText.Text = ServerReport.RenderText();
        }

        /// <summary>
        /// Exports in the named format (one of the offered ones), as the Export button does.
        /// </summary>
        public void Export(string formatName)
        {
            if (ReportExport != null)
            {
                ReportExport(this, new ReportExportEventArgs(new RenderingExtension(formatName)));
            }
        }
    }

    public delegate void ExportEventHandler(object sender, ReportExportEventArgs e);

    /// <summary>
    /// The export the user asked for; set Cancel to skip the viewer's own saving.
    /// </summary>
    public class ReportExportEventArgs : CancelEventArgs
    {
        internal ReportExportEventArgs(RenderingExtension extension)
        {
            Extension = extension;
        }

        public RenderingExtension Extension { get; private set; }

        public string DeviceInfo { get; }
    }

    /// <summary>
    /// An export format.
    /// </summary>
    public class RenderingExtension
    {
        internal RenderingExtension(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public enum ProcessingMode
    {
        Local,
        Remote
    }

    /// <summary>
    /// A rendering warning; plain rendering gives none.
    /// </summary>
    public sealed class Warning
    {
    }
}
