using Microsoft.TeamFoundation.WorkItemTracking.Client;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// FilePath is set only on a successful export, right before DialogResult becomes OK and the
    /// form closes.
    /// </summary>
    internal class TeamReportViewerForm : Form
    {
        private Microsoft.Reporting.WinForms.ReportViewer reportViewer1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Outlook.WorkItems.Extension.Controls.TeamTreeView teamTreeViewUC1;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the viewer created by reflection in LoadReportViewer2005. It stays null until a
        /// node with the matching version is selected, and each reload disposes and replaces it.
        /// </summary>
        private Control reportViewer2005;
        /// <summary>
        /// Holds the version of the last report node selected, so a viewer is swapped only when the
        /// version changes. It starts as null, so a node whose ReportVersion is null loads nothing
        /// and uses reportViewer1, which the designer has already placed in the right panel.
        /// </summary>
        private string currentReportVersion = null;

        public TeamReportViewerForm()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TeamReportViewerForm));
            this.reportViewer1 = new Microsoft.Reporting.WinForms.ReportViewer();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.teamTreeViewUC1 = new Outlook.WorkItems.Extension.Controls.TeamTreeView();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // reportViewer1
            // 
            this.reportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportViewer1.Location = new System.Drawing.Point(0, 0);
            this.reportViewer1.Name = "reportViewer1";
            this.reportViewer1.ProcessingMode = Microsoft.Reporting.WinForms.ProcessingMode.Remote;
            this.reportViewer1.ServerReport.ReportServerUrl = new System.Uri("http://localhost/ReportServer$sql2005", System.UriKind.Absolute);
            this.reportViewer1.ShowBackButton = false;
            this.reportViewer1.ShowDocumentMapButton = false;
            this.reportViewer1.ShowFindControls = false;
            this.reportViewer1.ShowPageNavigationControls = false;
            this.reportViewer1.ShowPrintButton = false;
            this.reportViewer1.Size = new System.Drawing.Size(558, 683);
            this.reportViewer1.TabIndex = 0; 
            this.reportViewer1.ReportExport +=new Microsoft.Reporting.WinForms.ExportEventHandler(reportViewer1_ReportExport);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.teamTreeViewUC1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.reportViewer1);
            this.splitContainer1.Size = new System.Drawing.Size(765, 683);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.TabIndex = 1;
            // 
            // teamTreeViewUC1
            // 
            this.teamTreeViewUC1.CheckChildNode = true;
            this.teamTreeViewUC1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.teamTreeViewUC1.Location = new System.Drawing.Point(0, 0);
            this.teamTreeViewUC1.Name = "teamTreeViewUC1";
            this.teamTreeViewUC1.ShowCheckBoxes = false;
            this.teamTreeViewUC1.ShowDocumentLibrairies = false;
            this.teamTreeViewUC1.ShowFile = false;
            this.teamTreeViewUC1.ShowQuery = false;
            this.teamTreeViewUC1.ShowReport = false;
            this.teamTreeViewUC1.Size = new System.Drawing.Size(203, 683);
            this.teamTreeViewUC1.TabIndex = 0;
            this.teamTreeViewUC1.TeamProjectName = null;
            // 
            // TeamReportViewerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(765, 683);
            this.Controls.Add(this.splitContainer1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeamReportViewerForm";
            this.Text = "Insert Report";
            this.Load += new System.EventHandler(this.TeamReportViewerForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The AfterSelect handler is attached before InitTreeView fills the tree, so it also
        /// catches selections made while the tree is being filled.
        /// </summary>
        private void TeamReportViewerForm_Load(object sender, EventArgs e)
        {
            if (!this.DesignMode)
            {

                teamTreeViewUC1.ShowReport = true;
                teamTreeViewUC1.ShowDocumentLibrairies = false;
                teamTreeViewUC1.treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
                teamTreeViewUC1.InitTreeView();

            }
        }

        /// <summary>
        /// The viewer's own save is cancelled. The report is rendered again with the same format
        /// and device info, and the bytes are written to a temp file. On any failure an ErrorForm
        /// is shown and the form stays open, and the cursor is reset either way.
        /// </summary>
        private void reportViewer1_ReportExport(object sender, Microsoft.Reporting.WinForms.ReportExportEventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // cancel default save behavior
                e.Cancel = true;

                string extension = e.Extension.Name;

                string mmimeType, encoding, fileNameExtension;
                string deviceInfo = e.DeviceInfo;
                Microsoft.Reporting.WinForms.Warning[] warnings;
                string[] streamids;
                byte[] content;
                // The file name is built from the selected node's display text, not from the
                // report path.
                Controls.ReportNode node = teamTreeViewUC1.treeView1.SelectedNode as Controls.ReportNode;
                content = reportViewer1.ServerReport.Render(extension, deviceInfo, out mmimeType, out encoding, out fileNameExtension, out streamids, out warnings);
                string folderPath = System.IO.Path.GetTempPath();
                string fileName = node.Text + "." + fileNameExtension;
                // For example, a temp path "C:\Temp\", node text "Bugs" and a returned extension
                // "pdf" give "C:\Temp\Bugs.pdf". WriteAllBytes overwrites any file already there.
                FilePath = folderPath + fileName;
                File.WriteAllBytes(FilePath, content);
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm frm = new Controls.ErrorForm(ex))
                    frm.ShowDialog();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Nodes that are not ReportNode are ignored. Several reports in a row with the same
        /// version reuse the viewer already in the panel and only change the report it shows.
        /// </summary>
        void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                Controls.ReportNode node = e.Node as Controls.ReportNode;
                if (node == null)
                    return;

                if (node.ReportVersion != currentReportVersion)
                {
                    currentReportVersion = node.ReportVersion;

                    // This is an exact string comparison, so any other value, even a near match,
                    // takes the reportViewer1 branch.
                    if (currentReportVersion == "2005.090.2047.00")
                        LoadReportViewer2005();
                    else
                        LoadReportViewer2008();
                }

                // Every version but 2005 goes through reportViewer1, as loaded above. The 2005
                // version goes to ChangeReport2005, which uses reportViewer2005 and so relies on
                // LoadReportViewer2005 having run.
                if (currentReportVersion != "2005.090.2047.00")
                {
                    // Reset and CancelRendering clear the old report and stop any rendering still
                    // running before the path and server URL change. RefreshReport then starts
                    // processing the new report.
                    reportViewer1.Reset();
                    reportViewer1.CancelRendering(0);
                    reportViewer1.ServerReport.ReportPath = node.ReportItem.Path;
                    // A null or malformed ReportServer makes the Uri constructor throw, and the
                    // catch below shows it.
                    reportViewer1.ServerReport.ReportServerUrl = new Uri(node.ReportServer);
                    reportViewer1.RefreshReport();
                }
                else
                {
                    ChangeReport2005(node);
                }
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm frm = new Controls.ErrorForm(ex))
                    frm.ShowDialog();
            }
        }

        public string FilePath { get; set; }
        
        /// <summary>
        /// Puts the designer's reportViewer1 back in the right panel after the reflected viewer was
        /// shown there. The reflected viewer is removed from the panel but not disposed here.
        /// </summary>
        void LoadReportViewer2008()
        {
            splitContainer1.Panel2.Controls.Clear();
            splitContainer1.Panel2.Controls.Add(reportViewer1);
        }

        /// <summary>
        /// The assembly is loaded by its full strong name, so that exact version must be
        /// resolvable. Its ReportExport event is bound to reportViewer1_ReportExport2005 through a
        /// delegate of the event's own handler type. This works because the method's (object,
        /// EventArgs) parameters accept the event's arguments.
        /// </summary>
        private void LoadReportViewer2005()
        {
            splitContainer1.Panel2.Controls.Clear();
            if (reportViewer2005 != null)
                reportViewer2005.Dispose();

            // Load reportviewer:
            System.Reflection.Assembly fileVersionAssembly = System.Reflection.Assembly.Load("Microsoft.ReportViewer.WinForms, Version=9.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
            Type reportViewerType = fileVersionAssembly.GetType("Microsoft.Reporting.WinForms.ReportViewer");
            Type reportExportEventHandler = fileVersionAssembly.GetType("Microsoft.Reporting.WinForms.ExportEventHandler");
            System.Reflection.EventInfo eventInfo2005 = reportViewerType.GetEvent("ReportExport");
            
            reportViewer2005 = fileVersionAssembly.CreateInstance("Microsoft.Reporting.WinForms.ReportViewer") as Control;
            Type eventHandlerType = eventInfo2005.EventHandlerType;
            // The handler is found by name among non-public instance methods. Renaming it leaves
            // method null, and CreateDelegate then throws.
            System.Reflection.MethodInfo method = this.GetType().GetMethod("reportViewer1_ReportExport2005", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            Delegate @delegate = Delegate.CreateDelegate(eventHandlerType, this, method);
            eventInfo2005.AddEventHandler(reportViewer2005, @delegate);

            splitContainer1.Panel2.Controls.Add(reportViewer2005);
            reportViewer2005.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Needs reportViewer2005 to be non-null, which means LoadReportViewer2005 must have run.
        /// It sets the path, server URL and processing mode (as the integer 1) through reflection,
        /// then calls a non-public RefreshReport overload that takes one argument.
        /// </summary>
        void ChangeReport2005(Controls.ReportNode node)
        {
            Type reportViewerType = reportViewer2005.GetType();
            System.Reflection.PropertyInfo serverReportProperty = reportViewerType.GetProperty("ServerReport");

            Type serverReportType = serverReportProperty.PropertyType;

            System.Reflection.PropertyInfo reportPathInfo = serverReportType.GetProperty("ReportPath");
            // The ServerReport getter is read once for each setter, and each value is set on the
            // object it returns.
            reportPathInfo.SetValue(serverReportProperty.GetValue(reportViewer2005, null), node.ReportItem.Path, null);

            System.Reflection.PropertyInfo reportServerInfo = serverReportType.GetProperty("ReportServerUrl");
            reportServerInfo.SetValue(serverReportProperty.GetValue(reportViewer2005, null), new Uri(node.ReportServer), null);

            System.Reflection.PropertyInfo processingModeInfo = reportViewerType.GetProperty("ProcessingMode");
            processingModeInfo.SetValue(reportViewer2005, 1, null);

            System.Reflection.MethodInfo refreshReportMethod = reportViewerType.GetMethod("RefreshReport", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            refreshReportMethod.Invoke(reportViewer2005, new object[] { 0 });
        }

        void reportViewer1_ReportExport2005(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            try
            {
                System.Reflection.Assembly fileVersionAssembly = System.Reflection.Assembly.Load("Microsoft.ReportViewer.WinForms, Version=9.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a");
                Type type=fileVersionAssembly.GetType("Microsoft.Reporting.WinForms.ReportExportEventArgs");
                System.Reflection.PropertyInfo cancelProperty = type.GetProperty("Cancel");
                // cancel default save behavior
                cancelProperty.SetValue(e, true, null);
                System.Reflection.PropertyInfo extensionProperty = type.GetProperty("Extension");
                System.Reflection.PropertyInfo extensionNameProperty = extensionProperty.PropertyType.GetProperty("Name");
                string extension = extensionNameProperty.GetValue(extensionProperty.GetValue(e, null), null) as string;


                System.Reflection.PropertyInfo deviceInfoProperty = type.GetProperty("DeviceInfo");
                string deviceInfo =deviceInfoProperty.GetValue(e, null) as string ;

                System.Reflection.PropertyInfo serverReportProperty = reportViewer2005.GetType().GetProperty("ServerReport");
              



                System.Reflection.MethodInfo rederingMethod=null;
                System.Reflection.MethodInfo[] methods = serverReportProperty.PropertyType.GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);
                // Keeps the Render overload that has seven parameters. If there are several, the
                // last in the array wins. If there are none, rederingMethod stays null, Invoke
                // throws, and the catch below reports it.
                foreach (System.Reflection.MethodInfo method in methods)
                {
                    if (method.Name == "Render")
                    {
                        if (method.GetParameters().Length == 7)
                            rederingMethod = method;
                    }
                }

              
                string mmimeType = null, encoding=null, fileNameExtension=null;
                byte[] content=null;


                // The order matches that Render overload: format, device info, then the output
                // slots. Invoke writes the out values back into this array, not into the locals.
                object[] args = new object[] { extension, deviceInfo, mmimeType, encoding, fileNameExtension,null,null};
                Controls.ReportNode node = teamTreeViewUC1.treeView1.SelectedNode as Controls.ReportNode;
                content = rederingMethod.Invoke(serverReportProperty.GetValue(reportViewer2005, null), args) as byte [];
                string folderPath = System.IO.Path.GetTempPath();
                // args[4] is read here because the local fileNameExtension is still null after
                // Invoke.
                string fileName = node.Text + "."+ args[4];
                FilePath = folderPath + fileName;
                File.WriteAllBytes(FilePath, content);
                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm frm = new Controls.ErrorForm(ex))
                    frm.ShowDialog();
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
       
        #endregion

     
       
    }

}
