/*
 * Copies the ticked attachments of an Outlook item into a document library or folder picked in a
 * team tree. Each one is written to the temp folder, read back as bytes and uploaded to the URL of
 * the chosen node.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers.TeamPortal;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Puts the ticked attachments of an Outlook item into a document library (or a folder of one)
    /// of the team project's portal.
    /// </summary>
    public partial class UploadAttachmentsForm : Form
    {
        /// <summary>
        /// Kept in the same order as the list box items, so a checked index selects its attachment.
        /// </summary>
        private List<Outlook.Attachment> m_attachments = new List<Outlook.Attachment>();

        public UploadAttachmentsForm(WorkItemStore store, string projectName, Outlook.MailItem mailItem)
            : this(store, projectName, mailItem.Attachments)
        {
        }

        public UploadAttachmentsForm(WorkItemStore store, string projectName, Outlook.Attachments attachments)
        {
            InitializeComponent();
            foreach (Outlook.Attachment attachment in attachments)
            {
                m_attachments.Add(attachment);
                // Every attachment starts ticked.
                lstAttachments.Items.Add(attachment.FileName, true);
            }
            try
            {
                teamTreeView.TeamProjectName = projectName;
                teamTreeView.ShowDocumentLibrairies = true;
                teamTreeView.InitTreeView();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }

        private void btnUpload_Click(object sender, EventArgs e)
        {
            // Levels: server, project, "Documents", library, folders; the latter two carry their URL.
            TreeNode node = teamTreeView.treeView1.SelectedNode;
            if (node == null || node.Level < 3 || !(node.Tag is string))
            {
                MessageBox.Show("Select a document library or a folder.");
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                foreach (int index in lstAttachments.CheckedIndices)
                {
                    // GetFileName drops any directory part, so the name is the same in the temp
                    // path and in the URL.
                    string name = Path.GetFileName(m_attachments[index].FileName);
                    string tempFile = Path.Combine(Path.GetTempPath(), name);
                    m_attachments[index].SaveAsFile(tempFile);
                    // TrimEnd stops a doubled slash: a node URL of ".../Docs/" and a name of
                    // "a.pdf" give ".../Docs/a.pdf".
                    DocLibHelper.Upload(((string)node.Tag).TrimEnd('/') + "/" + name, File.ReadAllBytes(tempFile),
                        new Dictionary<string, object> { { "Title", name } });
                }
                // The form closes only after every upload succeeds. If one fails, the uploads
                // before it stay done and the form stays open.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
