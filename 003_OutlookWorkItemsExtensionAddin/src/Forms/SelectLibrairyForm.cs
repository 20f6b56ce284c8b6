using System;
using System.Windows.Forms;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// Chooses a document library, or a folder of one, on a team project's portal site.
    /// </summary>
    internal partial class SelectLibrairyForm : Form
    {
        public SelectLibrairyForm(string projectName)
        {
            InitializeComponent();
            teamTreeView.TeamProjectName = projectName;
            teamTreeView.ShowDocumentLibrairies = true;
            teamTreeView.ShowFile = false;
            teamTreeView.InitTreeView();
        }

        /// <summary>
        /// "http://portal/Library/Folder": the path after the host is the chosen library or folder
        /// relative to the project site, the part UploadAttachmentsAction appends to the site address.
        /// </summary>
        public string Path { get; private set; }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Levels: server, project, "Documents", library, folders.
            TreeNode node = teamTreeView.treeView1.SelectedNode;
            if (node != null && node.Level >= 3)
            {
                string path = "";
                for (; node.Level >= 3; node = node.Parent)
                {
                    path = "/" + node.Text + path;
                }
                Path = "http://portal" + path;
                DialogResult = DialogResult.OK;
                Close();
            }
        }
    }
}
