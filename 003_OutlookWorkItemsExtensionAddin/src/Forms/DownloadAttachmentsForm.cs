using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using OWIPlguin.Managers;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// Chooses documents of the team portals, to attach as files or to insert as links.
    /// </summary>
    public partial class DownloadAttachmentsForm : Form
    {
        public DownloadAttachmentsForm()
        {
            InitializeComponent();
            WssDocumentsToDownload = new Dictionary<string, string>();
            try
            {
                teamTreeView.InitTreeView();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }

        /// <summary>
        /// The ticked documents: document URL, document name.
        /// </summary>
        public Dictionary<string, string> WssDocumentsToDownload { get; private set; }

        /// <summary>
        /// Whether the documents go in as links rather than as attached files.
        /// </summary>
        public bool InsertAsHtmlLink
        {
            get { return chkInsertAsHtmlLink.Checked; }
        }

        /// <summary>
        /// Adds a ticked document node (its Tag is the document URL) to <see cref="WssDocumentsToDownload"/>.
        /// </summary>
        protected virtual void AddDocument(TreeNode node)
        {
            WssDocumentsToDownload[(string)node.Tag] = node.Text;
        }

        /// <summary>
        /// A ticked document node. Levels: server, project, "Documents", library, then folders and documents.
        /// </summary>
        private static bool IsCheckedDocument(TreeNode node)
        {
            Uri url;
            return node.Level >= 4 && node.Checked && node.Nodes.Count == 0 && Uri.TryCreate(node.Tag as string, UriKind.Absolute, out url)
                && !(url.IsFile && Directory.Exists(url.LocalPath));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                WssDocumentsToDownload.Clear();
                foreach (TreeNode node in teamTreeView.treeView1.Nodes.FindNodes(IsCheckedDocument))
                {
                    AddDocument(node);
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }
    }
}
