// Stands in for the team project picker dialog (Microsoft.TeamFoundation.Proxy): a plain list of the server's projects.
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Controls;

namespace Microsoft.TeamFoundation.Proxy
{
    public enum DomainProjectPickerMode
    {
        AllowProjectSelect
    }

    /// <summary>
    /// Lists the projects of SelectedServer (by default the server of the folder) in a ListBox with OK and Cancel.
    /// </summary>
    public class DomainProjectPicker : Form
    {
        private readonly ListBox projects = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Name", IntegralHeight = false };

        public DomainProjectPicker(DomainProjectPickerMode mode)
        {
            Text = "Select a Team Project";
            Dialogs.AddOkCancel(this, projects);
        }

        public TeamFoundationServer SelectedServer { get; set; }

        /// <summary>
        /// Server URI -> list of project URIs selected when the dialog opens.
        /// </summary>
        public SortedList DefaultSelectedProjects { get; set; }

        public ProjectInfo[] SelectedProjects
        {
            get { return projects.SelectedItems.Cast<ProjectInfo>().ToArray(); }
        }

        protected override void OnLoad(EventArgs e)
        {
            if (SelectedServer == null)
            {
                SelectedServer = new TeamFoundationServer(RegisteredTfsConnections.GetProjectCollections()[0].Uri.ToString());
            }
            IList defaults = DefaultSelectedProjects == null ? null : DefaultSelectedProjects[SelectedServer.Uri.ToString()] as IList;
            foreach (Project project in new WorkItemStore(SelectedServer).Projects)
            {
                int index = projects.Items.Add(new ProjectInfo(project.Name, project.Uri.ToString()));
                if (defaults != null && defaults.Contains(project.Uri.ToString()))
                {
                    projects.SelectedIndex = index;
                }
            }
            base.OnLoad(e);
        }
    }
}

namespace Microsoft.TeamFoundation.WorkItemTracking.Controls
{
    internal static class Dialogs
    {
        /// <summary>
        /// Fills the form with the content above an OK / Cancel bar.
        /// </summary>
        public static void AddOkCancel(Form form, Control content)
        {
            Button ok = new Button { Name = "okButton", Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel bar = new Panel { Dock = DockStyle.Bottom, Height = 30 };
            bar.Controls.Add(ok);
            bar.Controls.Add(cancel);
            form.Controls.Add(content);
            form.Controls.Add(bar);
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            form.ClientSize = new Size(320, 240);
            form.StartPosition = FormStartPosition.CenterParent;
        }
    }
}
