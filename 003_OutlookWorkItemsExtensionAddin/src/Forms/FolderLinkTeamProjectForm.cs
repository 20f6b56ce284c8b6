/*
 * Edits the link between one Outlook folder and a team project: which server and project it points
 * to, whether mails create work items and how, and whether attachments are uploaded to a library.
 * The constructor loads any existing link from TeamProjectLinksManager by the folder's EntryID and
 * fills both tab panels, while btnSelectTP_Click swaps in another project and its WorkItemStore.
 * The check box and combo box handlers write straight into the shared m_wiAction and m_upAction
 * objects, so those objects hold the pending settings. btnOk_Click checks the mapping and saves
 * through AddTeamProjectLink; btnRemoveLink_Click deletes the link.
 */
using System;
using System.Security;
using System.Windows.Forms;

using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using FormatMail = OWIPlguin.FormatMail;


namespace Outlook.WorkItems.Extension.Addin.Forms
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    internal partial class FolderLinkTeamProjectForm : Form
    {
        /// <summary>
        /// Wraps a WorkItemType so cbWorkItemTypes shows its Name through ToString, while
        /// SelectedItem still hands the whole type to DefineMappingForm and to the mapping
        /// handlers.
        /// </summary>
        internal class WorkItemTypeItem
        {
            private WorkItemType m_workItemType;

            public WorkItemType WorkItemType
            {
                get
                {
                    return m_workItemType;
                }
            }

            public WorkItemTypeItem(WorkItemType workItemType)
            {
                m_workItemType = workItemType;
            }

            public override string ToString()
            {
                return m_workItemType.Name;
            }
        }

        /// <summary>
        /// Outlook folder being linked; its EntryID is the key for reading, saving and removing the
        /// link, and its StoreID is saved along with it.
        /// </summary>
        Outlook.MAPIFolder m_folder;
        string m_projectName;
        string m_serverName;
        /// <summary>
        /// Stays null until an existing link's store loads or a project is picked;
        /// chkCreateWorkItem is enabled in the constructor only when this is set.
        /// </summary>
        WorkItemStore m_wiStore;
        /// <summary>
        /// Pending work item creation settings, where null means no work items are created. The
        /// handlers change its fields in place, and btnOk_Click passes this instance to
        /// AddTeamProjectLink.
        /// </summary>
        CreateWIAction m_wiAction;
        UploadAttachmentsAction m_upAction;
        /// <summary>
        /// Set while InitPanelUploadAttachments writes chkUploadAttachments.Checked, so
        /// chkUploadAttachments_CheckedChanged neither creates nor clears m_upAction during
        /// loading.
        /// </summary>
        bool isInit;
        string m_serverUri;

        public FolderLinkTeamProjectForm()
        {
            InitializeComponent();
        }

        public FolderLinkTeamProjectForm(Outlook.MAPIFolder folder)
            : this()
        {
            this.m_folder = folder;
            this.Text = this.Text +" - "+ m_folder.Name;
            // Read before the try block so it is still available after the catch to decide which
            // controls are enabled.
            bool isLinked = TeamProjectLinksManager.ContainsTeamProjectLink(m_folder.EntryID);
            try
            {
                if (isLinked)
                {
                    TeamProjectLink teamProjectLink = TeamProjectLinksManager.GetTeamProjectLink(m_folder.EntryID);
                    m_projectName = teamProjectLink.TeamProjectName;
                    m_serverName = teamProjectLink.TeamServerName;
                    m_wiAction = teamProjectLink.CreateWIAction;
                    m_serverUri = teamProjectLink.TeamServerUri;
                    m_wiStore = TeamProjectLinksManager.GetWorkItemStore(teamProjectLink.TeamServerUri);
                    m_upAction = teamProjectLink.UploadAttachmentsAction;

                    // Runs only after the fields above are set, because InitPanelWorkItemCreation
                    // reads m_wiStore, m_projectName and m_wiAction.
                    InitPanelWorkItemCreation();
                    InitPanelUploadAttachments();

                    // Setting Checked fires the CheckedChanged handlers; since m_wiAction is
                    // already loaded, they only write back the values they were given.
                    chkCreateWorkItem.Checked = teamProjectLink.CreateWIAction != null;
                    chkAddAttachMailToAttachWI.Checked = teamProjectLink.CreateWIAction != null && teamProjectLink.CreateWIAction.AddMessageAttachments;
                    chkAddMailToWIAttach.Checked = teamProjectLink.CreateWIAction != null && teamProjectLink.CreateWIAction.AddMessageToAttachmentWI;
                    checkBox1.Checked = teamProjectLink.CreateWIAction != null && teamProjectLink.CreateWIAction.TrackConversationInWorkItem;
                    textBox1.Text = m_serverName + " - " + m_projectName;
                    btnRemoveLink.Enabled = true;
                }
                else
                {
                    // No link yet: the upload controls stay disabled until btnSelectTP_Click picks
                    // a project.
                    textBox1.Text = null;
                    chkUploadAttachments.Enabled = false;
                    btnSelectDestination.Enabled = false;
                    txtFileExtensions.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
            // Placed after the try block so the states hold even when loading failed partway; if
            // GetWorkItemStore threw, m_wiStore stays null and creating work items cannot be
            // switched on.
            chkCreateWorkItem.Enabled = m_wiStore != null;
            btnRemoveLink.Enabled = isLinked;
            btnOk.Enabled = isLinked;
            cbWorkItemTypes.Enabled = isLinked && m_wiAction != null;
            btnDefineMapping.Enabled = isLinked && m_wiAction != null;
            chkAddAttachMailToAttachWI.Enabled = isLinked && m_wiAction != null;
            chkAddMailToWIAttach.Enabled = isLinked && m_wiAction != null;
            checkBox1.Enabled = isLinked && m_wiAction != null;
            // The format applies only when the mail itself is attached, so it also depends on
            // AddMessageToAttachmentWI.
            cbFormat.Enabled = isLinked && m_wiAction != null && m_wiAction.AddMessageToAttachmentWI;
        }

        private void InitPanelUploadAttachments()
        {
            isInit = true;

            // A saved action ticks the box and shows its path and extensions; isInit stops the
            // tick from replacing the loaded action.
            if (m_upAction != null)
            {
                chkUploadAttachments.Checked = true;
                txtPath.Text = m_upAction.DestinationPath;
                txtFileExtensions.Text = m_upAction.FileExtensions;
            }
            else if (m_upAction == null || string.IsNullOrEmpty(m_upAction.DestinationPath))
            {
                chkUploadAttachments.Checked = false;
                txtPath.Text = "";
            }

            isInit = false;
        }

        /// <summary>
        /// Rebuilds both combo boxes for m_projectName from m_wiStore and preselects the work item
        /// type and mail format saved in m_wiAction. Called from the constructor and again after
        /// another project is picked.
        /// </summary>
        private void InitPanelWorkItemCreation()
        {
            try
            {
                WorkItemTypeItem selItem = null;
                string selWIType = null;
                if (m_wiAction != null && m_wiAction.Mapping != null)
                {
                    selWIType = m_wiAction.Mapping.WorkItemType;
                }
                // Work Item
                cbWorkItemTypes.Items.Clear();
                // If the store or project lookup throws, the error is shown and the type list
                // stays cleared, but the format list below is still built.
                foreach (WorkItemType wit in m_wiStore.Projects[m_projectName].WorkItemTypes)
                {
                    WorkItemTypeItem item = new WorkItemTypeItem(wit);
                    cbWorkItemTypes.Items.Add(item);
                    if (wit.Name == selWIType)
                        selItem = item;
                }
                // Selecting an item fires cbWorkItemTypes_SelectedIndexChanged. If the saved type,
                // such as "Bug", is missing from this project, the first type is selected instead,
                // and because its name differs, m_wiAction gets a new empty mapping.
                if (selItem != null)
                {
                    cbWorkItemTypes.SelectedItem = selItem;
                }
                else if (cbWorkItemTypes.Items.Count > 0)
                {
                    cbWorkItemTypes.SelectedIndex = 0;
                }
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
            // Format
            cbFormat.Items.Clear();

            // Each Add is followed by a selection that moves to the new item only when its enum
            // name matches the saved FormatMail string; otherwise it keeps the current index,
            // which is -1 after Clear. With "olMSG" saved, index 1 is chosen and the later adds
            // keep it.
            int idx;

            idx = cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olTXT, "Text only (*.txt)"));
            cbFormat.SelectedIndex = (m_wiAction != null && m_wiAction.FormatMail == Outlook.OlSaveAsType.olTXT.ToString()) ? idx : cbFormat.SelectedIndex;

            idx = cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMSG, "Outlook Message Format (*.msg)"));
            cbFormat.SelectedIndex = (m_wiAction != null && m_wiAction.FormatMail == Outlook.OlSaveAsType.olMSG.ToString()) ? idx : cbFormat.SelectedIndex;

            idx = cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMSGUnicode, "Outlook Message Format - Unicode (*.msg)"));
            cbFormat.SelectedIndex = (m_wiAction != null && m_wiAction.FormatMail == Outlook.OlSaveAsType.olMSGUnicode.ToString()) ? idx : cbFormat.SelectedIndex;

            idx = cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olHTML, "HTML (*.htm;*.html)"));
            cbFormat.SelectedIndex = (m_wiAction != null && m_wiAction.FormatMail == Outlook.OlSaveAsType.olHTML.ToString()) ? idx : cbFormat.SelectedIndex;

            idx = cbFormat.Items.Add(new FormatMail(Outlook.OlSaveAsType.olMHTML, "MHT Files (*.mht)"));
            cbFormat.SelectedIndex = (m_wiAction != null && m_wiAction.FormatMail == Outlook.OlSaveAsType.olMHTML.ToString()) ? idx : cbFormat.SelectedIndex;
        }

        /// <summary>
        /// After the user picks a project, connects to its collection to get the server name and
        /// WorkItemStore, enables OK and both panels, then refills the lists for the new project.
        /// The finally block restores the cursor whether the dialog was accepted, cancelled or
        /// failed.
        /// </summary>
        private void btnSelectTP_Click(object sender, EventArgs e)
        {
            try
            {
                using (SelectTeamProjectForm selectTPForm = new SelectTeamProjectForm())
                {
                    if (selectTPForm.ShowDialog() == DialogResult.OK)
                    {
                        Cursor = Cursors.WaitCursor;
                        m_projectName = selectTPForm.ProjectName;
                        m_serverUri = selectTPForm.ServerUri;

                        // A malformed ServerUri throws UriFormatException here, which the catch
                        // below reports.
                        var tfs = Microsoft.TeamFoundation.Client.TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(m_serverUri));
                        m_serverName = tfs.ConfigurationServer.Name;
                        m_wiStore = tfs.GetService<WorkItemStore>();


                        textBox1.Text = m_serverName + " - " + m_projectName;
                        btnOk.Enabled = true;
                        chkCreateWorkItem.Enabled = true;
                        chkUploadAttachments.Enabled = true;
                        btnSelectDestination.Enabled = true;
                        txtFileExtensions.Enabled = true;

                        InitPanelWorkItemCreation();
                    }
                }
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog(this);
                }
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Saving is refused, and the dialog stays open, unless the mapping holds at least
                // one field. With chkCreateWorkItem unticked, m_wiAction is null, so the check is
                // skipped and the link is saved without work item creation.
                if (m_wiAction != null && (m_wiAction.Mapping == null || m_wiAction.Mapping.MappingFields == null
                    || m_wiAction.Mapping.MappingFields.Count == 0))
                {
                    MessageBox.Show("You must define mapping");
                    return;
                }

                // Extensions are copied only when uploads are on, and an unticked box passes null
                // below, so no upload action is stored.
                if (chkUploadAttachments.Checked)
                {
                    m_upAction.FileExtensions = txtFileExtensions.Text;
                }

                TeamProjectLinksManager.AddTeamProjectLink(m_folder.EntryID, m_folder.StoreID,
                    m_serverName, m_serverUri, m_projectName, m_wiAction, chkUploadAttachments.Checked ? m_upAction : null);


                // Tells the caller that the link was saved; Close then ends ShowDialog.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
        }

        private void chkCreateWorkItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkCreateWorkItem.Checked)
            {
                // Unchecking discards the whole action, including its mapping. Checking again
                // starts from a new CreateWIAction holding the options the dialog shows.
                m_wiAction = null;
            }
            else if (m_wiAction == null)
            {
                // Copies the current option controls, whose handlers skip writing while m_wiAction
                // is null. Mapping is left unset, so btnOk_Click refuses to save until a mapping
                // is defined.
                m_wiAction = new CreateWIAction()
                {
                    AddMessageAttachments = chkAddAttachMailToAttachWI.Checked,
                    AddMessageToAttachmentWI = chkAddMailToWIAttach.Checked,
                    TrackConversationInWorkItem = checkBox1.Checked,
                    FormatMail = cbFormat.SelectedItem is FormatMail ? ((FormatMail)cbFormat.SelectedItem).Format.ToString() : null
                };
            }
            // All six dependent controls follow the state of the box.
            cbWorkItemTypes.Enabled = chkCreateWorkItem.Checked;
            btnDefineMapping.Enabled = chkCreateWorkItem.Checked;
            chkAddAttachMailToAttachWI.Enabled = chkCreateWorkItem.Checked;
            chkAddMailToWIAttach.Enabled = chkCreateWorkItem.Checked;
            cbFormat.Enabled = chkCreateWorkItem.Checked;
            checkBox1.Enabled = chkCreateWorkItem.Checked;
        }

        private void btnRemoveLink_Click(object sender, EventArgs e)
        {
            try
            {
                // Close is called without setting DialogResult, so ShowDialog returns Cancel to
                // the caller.
                TeamProjectLinksManager.RemoveProjectLink(m_folder.EntryID);
                Close();
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
        }

        private void FolderLinkTeamProjectForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens DefineMappingForm for the selected type with the current mapping. On OK it stores
        /// the returned mapping and stamps it with the type's name, which
        /// cbWorkItemTypes_SelectedIndexChanged and InitPanelWorkItemCreation later compare
        /// against.
        /// </summary>
        private void btnDefineMapping_Click(object sender, EventArgs e)
        {
            try
            {
                WorkItemTypeItem wiTypeItem = cbWorkItemTypes.SelectedItem as WorkItemTypeItem;
                if (wiTypeItem != null)
                {
                    using (DefineMappingForm defineMappingForm = new DefineMappingForm(wiTypeItem.WorkItemType, m_folder.Application, m_wiAction.Mapping))
                    {
                        if (defineMappingForm.ShowDialog() == DialogResult.OK)
                        {
                            m_wiAction.Mapping = defineMappingForm.Mapping;
                            m_wiAction.Mapping.WorkItemType = ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                using (Controls.ErrorForm errorForm = new Controls.ErrorForm(ex))
                {
                    errorForm.ShowDialog();
                }
            }
        }

        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            FormatMail format = cbFormat.SelectedItem as FormatMail;
            if (format != null && m_wiAction != null)
            {
                // Stored as the enum name, for example "olHTML", which is the form
                // InitPanelWorkItemCreation matches when it reselects the format.
                m_wiAction.FormatMail = format.Format.ToString();
            }
        }

        private void chkAddMailToWIAttach_CheckedChanged(object sender, EventArgs e)
        {
            // The format list applies only to the mail attached as a file, so its enabled state
            // follows this box.
            cbFormat.Enabled = chkAddMailToWIAttach.Checked;
            if (m_wiAction != null)
            {
                m_wiAction.AddMessageToAttachmentWI = chkAddMailToWIAttach.Checked;
            }
        }

        private void chkAddAttachMailToAttachWI_CheckedChanged(object sender, EventArgs e)
        {
            // With no action yet, the value is kept only on the check box and is picked up when
            // chkCreateWorkItem creates the action.
            if (m_wiAction != null)
            {
                m_wiAction.AddMessageAttachments = chkAddAttachMailToAttachWI.Checked;
            }
        }

        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_wiAction != null)
            {
                m_wiAction.TrackConversationInWorkItem = checkBox1.Checked;
            }
        }

        private void cbWorkItemTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Creates an empty mapping on first selection and when another type is chosen, since
            // one type's fields do not fit another; its fields are filled in through
            // DefineMappingForm.
            if (cbWorkItemTypes.SelectedItem is WorkItemTypeItem && m_wiAction != null)
            {
                if (m_wiAction.Mapping == null || m_wiAction.Mapping.WorkItemType != ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name)
                {
                    m_wiAction.Mapping = new WorkItemMapping();
                }
                m_wiAction.Mapping.WorkItemType = ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name;
            }
        }

        private void btnSelectDestination_Click(object sender, EventArgs e)
        {
            // Each library choice replaces m_upAction with a new action that holds only the path;
            // btnOk_Click fills in FileExtensions from txtFileExtensions.
            using (SelectLibrairyForm selLibrairyForm = new SelectLibrairyForm(m_projectName))
            {
                if (selLibrairyForm.ShowDialog() == DialogResult.OK)
                {
                    m_upAction = new UploadAttachmentsAction() { DestinationPath = selLibrairyForm.Path };
                    txtPath.Text = selLibrairyForm.Path;
                }
            }
        }

        private void chkUploadAttachments_CheckedChanged(object sender, EventArgs e)
        {
            // Skipped while InitPanelUploadAttachments is loading saved values.
            if (!isInit)
            {
                if (chkUploadAttachments.Checked)
                {
                    btnSelectDestination.Enabled = true;
                    txtFileExtensions.Enabled = true;
                    // A library chosen before the box was ticked is kept; otherwise the new action
                    // has no DestinationPath until a library is chosen with btnSelectDestination.
                    if (m_upAction == null)
                    {
                        m_upAction = new UploadAttachmentsAction();
                    }
                }
                else
                {
                    btnSelectDestination.Enabled = false;
                    txtFileExtensions.Enabled = false;
                    // Unticking discards the action and its path, so ticking again starts from an
                    // empty action until a library is chosen.
                    m_upAction = null;
                }
            }
        }
    }
}
