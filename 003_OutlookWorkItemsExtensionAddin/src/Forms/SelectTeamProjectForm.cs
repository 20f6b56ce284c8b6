using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// Chooses a team project among those of the registered team servers.
    /// </summary>
    public partial class SelectTeamProjectForm : Form
    {
        public SelectTeamProjectForm()
        {
            InitializeComponent();
            teamTreeView.InitTreeView();
        }

        /// <summary>
        /// The chosen team project.
        /// </summary>
        public string ProjectName { get; private set; }

        /// <summary>
        /// The name of the chosen project's server.
        /// </summary>
        public string ServerName { get; private set; }

        /// <summary>
        /// The URI of the chosen project's server.
        /// </summary>
        public string ServerUri { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            TreeNode node = teamTreeView.treeView1.SelectedNode;
            if (node != null && node.Tag is Project)
            {
                ProjectName = node.Text;
                ServerName = node.Parent.Text;
                ServerUri = (string)node.Parent.Tag;
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
