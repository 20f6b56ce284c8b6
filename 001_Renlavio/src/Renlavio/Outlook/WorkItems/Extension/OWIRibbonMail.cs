/*
 * Adds a Team tab to the Outlook mail read window that links the open message to a Team Foundation
 * work item project. On load it picks a project: first from the message's own
 * TeamProject/TeamServer properties, then from a link on the message's folder, then from the
 * default favorite. It then enables the project-bound buttons and fills the Create dropdown with
 * that project's work item types. The handlers share m_WorkItemStore and m_projectName. Creating a
 * work item appends its id to the message's RelatedWIIds property, which the Related Work Items
 * button later reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Microsoft.Office.Tools.Ribbon;
using Office = Microsoft.Office.Core;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Client;
using OWIPlguin.Managers;
using System.Windows.Forms;
using OWIPlguin.Forms;
using System.Xml.Linq;
using OWIPlguin;
using TeamProjectLink = Outlook.WorkItems.Extension.Managers.TeamProjectManager.TeamProjectLink;
using TeamProjectLinksManager = Outlook.WorkItems.Extension.Managers.TeamProjectManager.TeamProjectLinksManager;

namespace Renlavio.Outlook.WorkItems.Extension
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public partial class OWIRibbonMail : OfficeRibbon
    {
        /// <summary>
        /// Holds the store for the chosen project's server. It is set together with m_projectName
        /// by InitSelectedProject or btnSelectTP_Click, and the pair is used to look up the project
        /// in InitWorkItemTypes and in the dialogs.
        /// </summary>
        private WorkItemStore m_WorkItemStore = null;
        private string m_projectName = null;

        public OWIRibbonMail()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts with the project-bound buttons disabled and a "No project selected" label, so
        /// they stay off unless InitSelectedProject resolves a project and re-enables them.
        /// </summary>
        private void OWIRibbonMail_Load(object sender, RibbonUIEventArgs e)
        {
            splitButton1.Label = "No project selected";
            btnAttachWI.Enabled = false;
            btnCreateWI.Enabled = false;
            btnSendAttachments.Enabled = false;
            InitSelectedProject();

            btnOpenAttachedWI.Enabled = false;   
            // The ribbon is registered for the mail read inspector, so Context is cast to an
            // Inspector. The as-cast yields null when the open item is not a mail message, and the
            // scan is then skipped.
            Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
               
                foreach (Outlook.Attachment attachment in mailItem.Attachments)
                {
                    // The suffix test is case-sensitive, so an attachment named "x.WI" does not
                    // enable the button; btnOpenAttachedWI_Click uses the same test.
                    if (!string.IsNullOrEmpty(attachment.FileName) && attachment.FileName.EndsWith(".wi"))
                    {
                        btnOpenAttachedWI.Enabled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the project in a fixed order, and each step runs only when the earlier ones
        /// found nothing. Example: a message whose TeamProject is set but whose TeamServer is empty
        /// falls through to the folder link, then to the default favorite. Any exception ends the
        /// method silently, and the buttons are enabled only if the code reaches the final block.
        /// </summary>
        private void InitSelectedProject()
        {
            try
            {

                Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
                if (mailItem != null)
                {
                    Outlook.ItemProperty itemProperty = mailItem.ItemProperties["TeamProject"];
                    Outlook.ItemProperty itemServerProperty = mailItem.ItemProperties["TeamServer"];
                    bool hasProject = false;
                    // Both custom properties must exist and be non-empty. btnSelectTP_Click writes
                    // these two properties, so a message saved after a manual selection resolves
                    // here on its next open.
                    if (itemProperty != null && !string.IsNullOrEmpty(itemProperty.Value.ToString())
                        && itemServerProperty != null && !string.IsNullOrEmpty(itemServerProperty.Value.ToString()))
                    {
                        m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(itemServerProperty.Value.ToString()));
                        m_projectName = itemProperty.Value.ToString();
                        splitButton1.Label = m_projectName;
                        hasProject = true;
                    }
                    if (!hasProject)
                    {
                        Outlook.MAPIFolder mapiFolder = mailItem.Parent as Outlook.MAPIFolder;
                        // Folder links are keyed by the MAPI folder's EntryID, so only messages
                        // whose direct parent folder was linked match this step.
                        if (mapiFolder != null && TeamProjectLinksManager.ContainsTeamProjectLink(mapiFolder.EntryID))
                        {
                            TeamProjectLink teamProject = TeamProjectLinksManager.GetTeamProjectLink(mapiFolder.EntryID);
                            m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(teamProject.TeamServerName));
                            m_projectName = teamProject.TeamProjectName;
                            splitButton1.Label = teamProject.TeamProjectName;
                            hasProject = true;
                        }
                    }

                    if (!hasProject)
                    {
                        // This fallback sets hasProject unconditionally, so reaching it always
                        // ends with the buttons enabled if no exception occurs.
                        global::Outlook.WorkItems.Extension.Managers.FavoriteTeamProject favoriteProject = global::Outlook.WorkItems.Extension.Managers.FavoritesTeamProjectManager.GetDefaultTeamProject();
                        m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(favoriteProject.TeamServerName));
                        m_projectName = favoriteProject.TeamProjectName;
                        splitButton1.Label = favoriteProject.TeamProjectName;
                        hasProject = true;

                    }

                    if (hasProject)
                    {
                        btnAttachWI.Enabled = true;
                        btnCreateWI.Enabled = true;
                        btnSendAttachments.Enabled = true;

                        // Must run after m_WorkItemStore and m_projectName are assigned, because
                        // it looks up the project by name in that store.
                        InitWorkItemTypes();
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Rebuilds the Create dropdown from scratch so that a project change does not leave the
        /// old project's types behind. The placeholder item at index 0 has no Tag, and
        /// btnCreateWI_SelectionChanged uses that to ignore it.
        /// </summary>
        private void InitWorkItemTypes()
        {
            if(btnCreateWI.Items.Count>0){

                btnCreateWI.Items.Clear();
            }
            RibbonDropDownItem workItemType = new RibbonDropDownItem();
            workItemType.Label = "select type";
            btnCreateWI.Items.Add(workItemType);

            foreach (WorkItemType wiType in m_WorkItemStore.Projects[m_projectName].WorkItemTypes)
            {
                RibbonDropDownItem workItemTypeItem = new RibbonDropDownItem();
                workItemTypeItem.Label = wiType.Name;
                // The WorkItemType itself is stored in Tag, so the selection handler can create a
                // work item without a second lookup.
                workItemTypeItem.Tag = wiType;

                btnCreateWI.Items.Add(workItemTypeItem);
            }
        }

        /// <summary>
        /// Applies the project chosen in the dialog to the ribbon. It then stores the project and
        /// server on the message as text user properties, creating them if absent, and saves the
        /// message so InitSelectedProject finds them next time. The dropdown is refreshed only
        /// inside the mail branch.
        /// </summary>
        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            using (SelectTeamProjectForm selectTeamProjectForm = new SelectTeamProjectForm())
            {
                if (selectTeamProjectForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    splitButton1.Label = selectTeamProjectForm.ProjectName;

                    // This store is built from the server name string, while InitSelectedProject
                    // builds it through a TeamFoundationServer instance.
                    m_WorkItemStore = new WorkItemStore(selectTeamProjectForm.ServerName);
                    m_projectName = selectTeamProjectForm.ProjectName;
                    btnAttachWI.Enabled = true;
                    btnCreateWI.Enabled = true;
                    btnSendAttachments.Enabled = true;

                    Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
                    if (mailItem != null)
                    {
                        Outlook.ItemProperty itemProperty = mailItem.ItemProperties["TeamProject"];
                        if (itemProperty == null)
                        {
                            // Adding the property and then fetching it again returns an
                            // ItemProperty whose Value can be assigned below.
                            mailItem.ItemProperties.Add("TeamProject", Outlook.OlUserPropertyType.olText, false, System.Reflection.Missing.Value);
                            itemProperty = mailItem.ItemProperties["TeamProject"];
                        }
                        itemProperty.Value = selectTeamProjectForm.ProjectName;

                        Outlook.ItemProperty itemServerProperty = mailItem.ItemProperties["TeamServer"];
                        if (itemServerProperty == null)
                        {
                            mailItem.ItemProperties.Add("TeamServer", Outlook.OlUserPropertyType.olText, false, System.Reflection.Missing.Value);
                            itemServerProperty = mailItem.ItemProperties["TeamServer"];
                        }
                        itemServerProperty.Value = selectTeamProjectForm.ServerName;
                        mailItem.Save();

                        InitWorkItemTypes();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the message to the temp folder under the file name and format chosen in the
        /// dialog, adds that file as an attachment to the selected work item, and saves the work
        /// item so the attachment is uploaded.
        /// </summary>
        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {
            Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
                using (SelectWorkItemForm selectForm = new SelectWorkItemForm(m_WorkItemStore, m_projectName, mailItem.Subject))
                {
                    if (selectForm.ShowDialog() == DialogResult.OK) 
                    {
                        string FolderName = Path.GetTempPath() ;
                        string FileName = selectForm.FileName;
                        Outlook.OlSaveAsType fileType = selectForm.FileFormat;

                        // GetTempPath already ends with a separator, so the path holds a doubled
                        // backslash, which Windows path handling accepts.
                        string pathSource = FolderName + @"\" + FileName;

                        mailItem.SaveAs(pathSource, fileType);

                        selectForm.SelectedWorkItem.Attachments.Add(new Attachment(pathSource, null));
                        selectForm.SelectedWorkItem.Save();

                    }

                }
            }
        }


        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            Outlook.MailItem mailItem = ((Outlook.Inspector)Ribbon.Context).CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
                // The form receives the message's Attachments collection along with the current
                // store and project; the upload itself happens inside the form.
                using (UploadAttachmentsForm uploadAttachments = new UploadAttachmentsForm(m_WorkItemStore, m_projectName, mailItem.Attachments))
                {
                    uploadAttachments.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Reads the semicolon-separated ids in RelatedWIIds, fetches each one from the current
        /// store and lists them in a dialog. Example: "12;40;" splits into "12", "40" and "", and
        /// the empty last piece fails TryParse and is skipped.
        /// </summary>
        private void btnRelatedWI_Click(object sender, RibbonControlEventArgs e)
        {
            Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
                Outlook.ItemProperty itemProperty = mailItem.ItemProperties["RelatedWIIds"];
                if (itemProperty != null && itemProperty.Value != null)
                {
                    List<WorkItem> workItems = new List<WorkItem>();

                    string value = itemProperty.Value.ToString();
                    string[] ids = value.Split(new char[]{';'});
                    foreach (string id in ids)
                    {
                        int wiId = -1;
                        if (Int32.TryParse(id, out wiId))
                        {
                            workItems.Add(m_WorkItemStore.GetWorkItem(wiId));
                        }  
                    }

                    using (RelatedWorkItemsForm relWIForm = new RelatedWorkItemsForm(workItems))
                    {
                        relWIForm.ShowDialog();
                    }
                }
                else
                { 
                    // Shown when the property is missing or its value is null. An empty string
                    // instead opens the dialog with no items.
                    MessageBox.Show("There are no work items related to this message","No Work Items",MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
                }
            }


        }

        /// <summary>
        /// Fires when a dropdown entry is picked. The "select type" placeholder has a null Tag and
        /// does nothing. A type entry opens a new work item titled with the message subject in the
        /// viewer, and accepting the dialog records the item on the message.
        /// </summary>
        private void btnCreateWI_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            RibbonDropDownItem item = btnCreateWI.SelectedItem;

            WorkItemType workItemType = item.Tag as WorkItemType;
            if (workItemType != null)
            {
                Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
                if (mailItem != null)
                {

                    WorkItem wi = workItemType.NewWorkItem();
                    wi.Title = mailItem.Subject;

                    using (WIViewerForm wiForm = new WIViewerForm(m_WorkItemStore, wi, true))
                    {
                        if (wiForm.ShowDialog() == DialogResult.OK)
                        {

                            // Saving first gives the new work item its server id, which is
                            // appended to RelatedWIIds below.
                            wi.Save();
                            
                            Outlook.ItemProperty itemProperty = mailItem.ItemProperties["RelatedWIIds"];
                            if (itemProperty == null)
                            {
                                mailItem.ItemProperties.Add("RelatedWIIds", Outlook.OlUserPropertyType.olText, false, System.Reflection.Missing.Value);
                                itemProperty = mailItem.ItemProperties["RelatedWIIds"];
                                // A new property is seeded with an empty string so the ToString
                                // call below has a value to read.
                                itemProperty.Value = "";
                            }

                            string value = itemProperty.Value.ToString();
                            // Each id is stored with a trailing semicolon. Example: "12;" becomes
                            // "12;40;" after item 40 is created, matching the split in
                            // btnRelatedWI_Click.
                            value += wi.Id + ";";
                            itemProperty.Value = value;
                            mailItem.Save();
                        }
                    }
                }



            }

        }

        /// <summary>
        /// Handles every attachment ending in ".wi", not just the first. Each one is written to the
        /// same fixed file under the roaming application data folder, which overwrites the previous
        /// one, then read as XML for its id and server. Each is opened only if that server is
        /// known.
        /// </summary>
        private void btnOpenAttachedWI_Click(object sender, RibbonControlEventArgs e)
        {
            Outlook.MailItem mailItem = ((Outlook.Inspector)Context).CurrentItem as Outlook.MailItem;
            if (mailItem != null)
            {
                foreach (Outlook.Attachment attachment in mailItem.Attachments)
                {
                    if (!string.IsNullOrEmpty(attachment.FileName) && attachment.FileName.EndsWith(".wi"))
                    {
                        string path = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        string fullPath = path + @"\OWIPlugin\workItem.wi";
                        attachment.SaveAsFile(fullPath);

                        XmlReaderSettings readerSettings = new XmlReaderSettings();
                        // Skipping DTDs and clearing the resolver keeps the reader from fetching
                        // external entities or schemas named inside an attachment that arrived by
                        // mail.
                        readerSettings.DtdProcessing = DtdProcessing.Ignore;
                        readerSettings.XmlResolver = null;
                        XDocument doc;
                        using (XmlReader reader = XmlReader.Create(fullPath, readerSettings))
                        {
                            doc = XDocument.Load(reader);
                        }
                        
                        // Element returns null when a child is missing, so a .wi file without id,
                        // serverName or projectName fails here.
                        string id = doc.Root.Element("id").Value;
                        string server = doc.Root.Element("serverName").Value;
                        string project = doc.Root.Element("projectName").Value;

                        doc = null;

                        if (!IsKnownServer(server))
                        {
                            MessageBox.Show("The attached work item is on the server \"" + server + "\", which none of your favorite team projects or folder links uses, so it is not opened.", "Unknown Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            // Skips only this attachment; the loop continues with any further .wi
                            // files.
                            continue;
                        }

                        WorkItemStore workItemStore = new WorkItemStore(server);

                        WorkItem wi = workItemStore.GetWorkItem(Convert.ToInt32(id));

                        using (WIViewerForm wiForm = new WIViewerForm(workItemStore, wi))
                        {
                            wiForm.ShowDialog();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Accepts a server when its name equals, ignoring case, the server name or URI of any
        /// favorite project or any folder link. Example: "TFS01" matches a favorite whose
        /// TeamServerName is "tfs01".
        /// </summary>
        private static bool IsKnownServer(string server)
        {
            Predicate<string> same = name => string.Equals(name, server, StringComparison.OrdinalIgnoreCase);
            return global::Outlook.WorkItems.Extension.Managers.FavoritesTeamProjectManager.GetFavoritesProjects().Exists(favorite => same(favorite.TeamServerName) || same(favorite.TeamServerUri))
                || TeamProjectLinksManager.GetAllTeamProjectLink().Exists(link => same(link.TeamServerName) || same(link.TeamServerUri));
        }
    }
}
