/*
 * Edits the link between one Outlook folder and a team project, plus an optional rule for creating
 * work items from mail in that folder. The folder constructor loads any stored link into the
 * fields, which then hold the dialog's state: server, project, work item store and a
 * CreateWIAction that is null when no work items are to be created. InitPanelWorkItemCreation
 * fills the type and format lists once a store is known, either from the stored link or after
 * btnSelectTP_Click. The change handlers copy each control into m_action as the user edits it.
 * btnOk_Click checks the mapping and saves the link through TeamProjectLinksManager, keyed by the
 * folder's EntryID.
 */
using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Addin.Forms;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using FormatMail = OWIPlguin.FormatMail;
using Microsoft.Office.Interop.Outlook;

namespace Renlavio.Outlook.WorkItems.Extension
{
    internal partial class FolderLinkTeamProjectForm : Form
    {
        private MAPIFolder m_folder;
        private string m_projectName;
        private string m_serverName;
        private WorkItemStore m_wiStore;
        /// <summary>
        /// The work item rule being edited, null when the link creates no work items; the handlers
        /// below write into it directly, and it is the object btnOk_Click saves.
        /// </summary>
        private CreateWIAction m_action = null;

        public FolderLinkTeamProjectForm()
        {
            this.InitializeComponent();
        }

        public FolderLinkTeamProjectForm(MAPIFolder folder)
            : this()
        {
            m_folder = folder;
            this.Text += " - " + m_folder.Name;

            // Decided once here; it drives the enabled state of most controls at the end of the
            // constructor, even when loading the link below throws.
            bool containsLink = TeamProjectLinksManager.ContainsTeamProjectLink(m_folder.EntryID);

            try
            {
                if (containsLink)
                {
                    TeamProjectLink link = TeamProjectLinksManager.GetTeamProjectLink(m_folder.EntryID);

                    m_projectName = link.TeamProjectName;
                    m_serverName = link.TeamServerName;
                    m_action = link.CreateWIAction;

                    m_wiStore = TeamProjectLinksManager.GetWorkItemStore(m_serverName);
                    // Needs the store and project name, so it runs after they are set and before
                    // the option boxes are restored.
                    InitPanelWorkItemCreation();
                    // Setting these boxes fires their CheckedChanged handlers, which write the
                    // same values back into m_action; the enabled states those handlers set are
                    // overridden at the end of the constructor.
                    this.chkCreateWorkItem.Checked = !(link.CreateWIAction==null);
                    this.chkAddAttachMailToAttachWI.Checked = link.CreateWIAction != null ? link.CreateWIAction.AddMessageAttachments : false;
                    this.chkAddMailToWIAttach.Checked = link.CreateWIAction != null ? link.CreateWIAction.AddMessageToAttachmentWI : false;
                    this.checkBox1.Checked = link.CreateWIAction != null ? link.CreateWIAction.TrackConversationInWorkItem : false;


                    this.textBox1.Text = m_serverName + " - " + m_projectName;
                    this.btnRemoveLink.Enabled = true;
                    
                }
                else
                {
                    // With no link the store stays null and InitPanelWorkItemCreation is not
                    // called, so the type and format lists stay empty until a project is chosen.
                    this.textBox1.Text = null;
                }
            }
            catch (System.Exception e)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(e))
                {
                    dlg.ShowDialog();
                }

            }

            // If an exception came before the store was fetched, m_wiStore is still null and work
            // item creation cannot be turned on.
            this.chkCreateWorkItem.Enabled = m_wiStore != null;

            // These run after every handler fired during loading, so they decide the initial
            // state: without a link only project selection and Cancel are usable, and the format
            // list is enabled only when the rule attaches the message itself.
            this.btnRemoveLink.Enabled = containsLink;
            this.btnOk.Enabled = containsLink;
            this.cbWorkItemTypes.Enabled = containsLink && m_action != null;
            this.btnDefineMapping.Enabled = containsLink && m_action != null;
            this.chkAddAttachMailToAttachWI.Enabled = containsLink && m_action != null;
            this.chkAddMailToWIAttach.Enabled = containsLink && m_action != null;
            this.checkBox1.Enabled = containsLink && m_action != null;
            this.cbFormat.Enabled = (containsLink && m_action != null && m_action.AddMessageToAttachmentWI);
        }

        /// <summary>
        /// Rebuilds both lists for the current m_wiStore and m_projectName and selects the entries
        /// matching m_action. If the project lookup or type listing throws, the error is shown and
        /// the format list is still rebuilt.
        /// </summary>
        private void InitPanelWorkItemCreation()
        {
            try
            {
                string wiName = null;

                WorkItemTypeItem wiSelected = null;

                if (m_action != null && m_action.Mapping!=null)
                {
                    wiName = m_action.Mapping.WorkItemType;
                }

                // Clearing first lets a later call, after a new project is chosen, replace the old
                // types rather than add to them.
                cbWorkItemTypes.Items.Clear();
                foreach (Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItemType wit in m_wiStore.Projects[m_projectName].WorkItemTypes)
                {
                    // The wrapper shows the type name in the list and keeps the WorkItemType for
                    // the mapping dialog.
                    WorkItemTypeItem item = new WorkItemTypeItem(wit);
                    cbWorkItemTypes.Items.Add(item);

                    // Exact, case-sensitive name match; with no stored mapping wiName is null,
                    // nothing matches, and the first type is selected below.
                    if (wit.Name == wiName)
                        wiSelected = item;
                }

                // Either selection fires cbWorkItemTypes_SelectedIndexChanged, which keeps the
                // mapping whose type name matches. A project with no types leaves nothing
                // selected.
                if (wiSelected != null)
                {
                    // Falls back to the first type when the stored type name is missing from this
                    // project. The handler then gives that first type a new, empty mapping.
                    cbWorkItemTypes.SelectedItem = wiSelected;
                }
                else if (cbWorkItemTypes.Items.Count > 0)
                {
                    cbWorkItemTypes.SelectedIndex = 0;
                }
            }
            catch (System.Exception e)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(e))
                {
                    dlg.ShowDialog();
                }
            }

            // Five fixed formats, each matched against the enum name stored in the action: a saved
            // FormatMail of "olMSG" selects the second entry, index 1. A null or unmatched value,
            // or no action, leaves nothing selected.
            this.cbFormat.Items.Clear();
            // Add returns the new entry's index; setting SelectedIndex with it fires
            // cbFormat_SelectedIndexChanged, which writes the same name back.
            int indexCB = cbFormat.Items.Add(new FormatMail(Microsoft.Office.Interop.Outlook.OlSaveAsType.olTXT,"Text only (*.txt)"));
            if (m_action != null && m_action.FormatMail == Microsoft.Office.Interop.Outlook.OlSaveAsType.olTXT.ToString())
            {
                this.cbFormat.SelectedIndex = indexCB;
            }

            indexCB = cbFormat.Items.Add(new FormatMail(Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG, "Outlook Message Format (*.msg)"));
            if (m_action != null && m_action.FormatMail == Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSG.ToString())
            {
                this.cbFormat.SelectedIndex = indexCB;
            }

            indexCB = cbFormat.Items.Add(new FormatMail(Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode, "Outlook Message Format - Unicode (*.msg)"));
            if (m_action != null && m_action.FormatMail == Microsoft.Office.Interop.Outlook.OlSaveAsType.olMSGUnicode.ToString())
            {
                this.cbFormat.SelectedIndex = indexCB;
            }

            indexCB = cbFormat.Items.Add(new FormatMail(Microsoft.Office.Interop.Outlook.OlSaveAsType.olHTML, "HTML (*.htm;*.html)"));
            if (m_action != null && m_action.FormatMail == Microsoft.Office.Interop.Outlook.OlSaveAsType.olHTML.ToString())
            {
                this.cbFormat.SelectedIndex = indexCB;
            }

            indexCB = cbFormat.Items.Add(new FormatMail(Microsoft.Office.Interop.Outlook.OlSaveAsType.olMHTML, "MHT Files (*.mht)"));
            if (m_action != null && m_action.FormatMail == Microsoft.Office.Interop.Outlook.OlSaveAsType.olMHTML.ToString())
            {
                this.cbFormat.SelectedIndex = indexCB;
            }
        }


        /// <summary>
        /// On OK from the picker, replaces server, project and store and rebuilds the lists; Cancel
        /// leaves everything unchanged. The cursor is reset in finally on every path.
        /// </summary>
        private void btnSelectTP_Click(object sender, EventArgs e)
        {
            try
            {
                using (OWIPlguin.Forms.SelectTeamProjectForm dlg = new OWIPlguin.Forms.SelectTeamProjectForm())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        Cursor = Cursors.WaitCursor;
                        m_projectName = dlg.ProjectName;
                        m_serverName = dlg.ServerName;
                        // If opening the store throws, the catch shows the error after
                        // m_projectName and m_serverName have already taken the new values.
                        m_wiStore = new WorkItemStore(m_serverName);
                        textBox1.Text = m_serverName + " - " + m_projectName;
                        // OK becomes usable as soon as a project is chosen, with or without a work
                        // item rule.
                        btnOk.Enabled = true;
                        this.chkCreateWorkItem.Enabled = true;

                        // Repopulates the types for the new project. An existing mapping is kept
                        // when the project has its type, and replaced by an empty one otherwise.
                        InitPanelWorkItemCreation();

                    }
                }
            }
            catch (System.Exception ex)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(ex))
                {
                    dlg.ShowDialog(this);
                }

            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Saves the link and closes with DialogResult.OK. A rule without at least one mapped field
        /// is refused and the dialog stays open; a null m_action saves a link that creates no work
        /// items. On an exception the error is shown and the dialog also stays open.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_action!=null && (m_action.Mapping == null || m_action.Mapping.MappingFields == null || m_action.Mapping.MappingFields.Count == 0))
                {
                    MessageBox.Show("You must define mapping");
                    return;
                }


                // Keyed by the folder's EntryID, the same key the constructor uses to find the
                // link again.
                TeamProjectLinksManager.AddTeamProjectLink(m_folder.EntryID, m_folder.StoreID, m_serverName, m_projectName, m_action);

                this.DialogResult = DialogResult.OK;
                this.Close();

            }
            catch (System.Exception ex)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(ex))
                {
                    dlg.ShowDialog();
                }
            }
        }

        private void chkCreateWorkItem_CheckedChanged(object sender, EventArgs e)
        {
            if (!chkCreateWorkItem.Checked)
            {
                // Unchecking discards the action and its mapping. Rechecking starts a fresh
                // action holding the options the dialog shows.
                m_action = null;
            }
            else
            {
                // The fresh action has no mapping until the type selection changes or
                // btnDefineMapping_Click returns one, so btnOk_Click refuses it until fields are
                // mapped.
                if (m_action == null)
                    m_action = new CreateWIAction()
                    {
                        AddMessageAttachments = chkAddAttachMailToAttachWI.Checked,
                        AddMessageToAttachmentWI = chkAddMailToWIAttach.Checked,
                        TrackConversationInWorkItem = checkBox1.Checked,
                        FormatMail = cbFormat.SelectedItem is FormatMail ? ((FormatMail)cbFormat.SelectedItem).Format.ToString() : null
                    };
            }


            // Every dependent control, including the format list, follows this box.
            this.cbWorkItemTypes.Enabled = chkCreateWorkItem.Checked;
            this.btnDefineMapping.Enabled = chkCreateWorkItem.Checked;
            this.chkAddAttachMailToAttachWI.Enabled = chkCreateWorkItem.Checked;
            this.chkAddMailToWIAttach.Enabled = chkCreateWorkItem.Checked;
            this.cbFormat.Enabled = chkCreateWorkItem.Checked;
            this.checkBox1.Enabled = chkCreateWorkItem.Checked;
        }


        /// <summary>
        /// Deletes the stored link at once and closes without setting DialogResult to OK; on
        /// failure the error is shown and the dialog stays open.
        /// </summary>
        private void btnRemoveLink_Click(object sender, EventArgs e)
        {
            try
            {
                TeamProjectLinksManager.RemoveProjectLink(m_folder.EntryID);

                this.Close();

            }
            catch (System.Exception ex)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(ex))
                {
                    dlg.ShowDialog();

                }
            }
        }

        private void FolderLinkTeamProjectForm_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Opens the mapping editor for the selected type with the current mapping, which is null
        /// for a fresh action. On OK the returned mapping replaces the old one and is stamped with
        /// the type name that cbWorkItemTypes_SelectedIndexChanged and InitPanelWorkItemCreation
        /// compare against.
        /// </summary>
        private void btnDefineMapping_Click(object sender, EventArgs e)
        {
            try
            {
                WorkItemTypeItem item = cbWorkItemTypes.SelectedItem as WorkItemTypeItem;

                if (item != null)
                {
                    using (DefineMappingForm dlg = new DefineMappingForm(item.WorkItemType, this.m_folder.Application, m_action.Mapping))
                    {
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            m_action.Mapping = dlg.Mapping;
                            m_action.Mapping.WorkItemType = ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name;
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                using (OWIPlguin.Forms.ErrorForm dlg = new OWIPlguin.Forms.ErrorForm(ex))
                {
                    dlg.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Stores the enum name, so olHTML becomes "olHTML", the string InitPanelWorkItemCreation
        /// matches on reopening. Without an action the choice is not kept.
        /// </summary>
        private void cbFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            FormatMail fm = cbFormat.SelectedItem as FormatMail;

            if (fm != null && m_action!=null)
            {
                m_action.FormatMail = fm.Format.ToString();
            }
        }

        /// <summary>
        /// The format only matters when the message itself is attached, so the list is enabled
        /// together with this box.
        /// </summary>
        private void chkAddMailToWIAttach_CheckedChanged(object sender, EventArgs e)
        {
            this.cbFormat.Enabled = chkAddMailToWIAttach.Checked;

            if (m_action != null)
            {
                m_action.AddMessageToAttachmentWI= chkAddMailToWIAttach.Checked;
            }
        }

        /// <summary>
        /// Writes through only when an action exists; otherwise the checked state stays on the
        /// control and is copied when chkCreateWorkItem_CheckedChanged creates one.
        /// </summary>
        private void chkAddAttachMailToAttachWI_CheckedChanged(object sender, EventArgs e)
        {
            if (m_action != null)
            {
                m_action.AddMessageAttachments = chkAddAttachMailToAttachWI.Checked;
            }
        }

        /// <summary>
        /// Same write-through rule as the other option boxes.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (m_action != null)
            {
                m_action.TrackConversationInWorkItem = checkBox1.Checked;
            }
        }

        /// <summary>
        /// Keeps the action's mapping tied to the selected type: a mapping for the same type is
        /// kept, any other is replaced by an empty one, then the type name is written. Also fires
        /// when InitPanelWorkItemCreation selects an entry.
        /// </summary>
        private void cbWorkItemTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbWorkItemTypes.SelectedItem is WorkItemTypeItem)
            {
                if (m_action!=null)
                {
                    if (m_action.Mapping == null || m_action.Mapping.WorkItemType != ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name)
                    {
                        // Creates an empty mapping so the type name has somewhere to live, also
                        // when another type is chosen, since one type's fields do not fit another.
                        // btnOk still rejects it until fields are defined.
                        m_action.Mapping = new WorkItemMapping();
                    }

                    m_action.Mapping.WorkItemType = ((WorkItemTypeItem)cbWorkItemTypes.SelectedItem).WorkItemType.Name;
                }
            }

        }
    }




    /// <summary>
    /// Wraps an Outlook ItemProperty for display; the property can only be set, and Name returns an
    /// empty string until it is.
    /// </summary>
    class MailFieldItem
    {
        private ItemProperty m_itemProperty;

        public ItemProperty ItemProperty
        {
            set { m_itemProperty = value; }
        }

        public string Name
        {
            get{return m_itemProperty!=null? m_itemProperty.Name:"";}
        }
    }

    /// <summary>
    /// Wraps a work item type so a ComboBox lists it by name through ToString, while the handlers
    /// read the type itself back from the selected item.
    /// </summary>
    class WorkItemTypeItem
    {
        private WorkItemType m_workItemType;

        public WorkItemType WorkItemType
        {
            get { return m_workItemType; }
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
}
