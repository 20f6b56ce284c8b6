/*
 * Adds work-item, report and portal commands to the ribbon of an open Outlook task. On load it
 * works out which team project the task belongs to, checking the task's own properties first, then
 * a folder link, then a default favorite. The resulting store and project name go into two fields
 * that every later handler reads. The dependent buttons stay disabled until that lookup or a
 * manual selection succeeds, and the Create drop-down is refilled from the chosen project's work
 * item types each time. Each handler reads the current task from the inspector context, opens a
 * dialog, and writes the result back to the task or to a work item.
 */
namespace OWIPlguin.Ribbons
{
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.TeamFoundation.Client;
    using Microsoft.TeamFoundation.Server;
    using Microsoft.TeamFoundation.WorkItemTracking.Client;
    using Microsoft.TeamFoundation.WorkItemTracking.Controls;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using OWIPlguin.Forms;
    using System;
    using System.Windows.Forms;
    using Renlavio.Outlook.WorkItems.Extension;
    using OWIPlguin.Managers;
    using global::Outlook.WorkItems.Extension.Managers;
    using TeamProjectLinksManager = global::Outlook.WorkItems.Extension.Managers.TeamProjectManager.TeamProjectLinksManager;

    public partial class OWIRibbonTask
    {
        /// <summary>
        /// Set by InitSelectedProject or btnSelectTP_Click and read by every work-item handler; it
        /// stays null until a project is resolved, which is why the dependent buttons start
        /// disabled.
        /// </summary>
        private WorkItemStore m_WorkItemStore;
        /// <summary>
        /// Key into m_WorkItemStore.Projects; always assigned together with m_WorkItemStore so the
        /// two describe the same project.
        /// </summary>
        private string m_projectName;

        public OWIRibbonTask()
        {
            InitializeComponent();
        }

        private void OWIRibbonTask_Load(object sender, RibbonUIEventArgs e)
        {
            // Resets the ribbon before resolution, so if InitSelectedProject fails partway the
            // label and disabled buttons still show that no project is active.
            this.splitButton1.Label = "No project selected";
            this.btnAttachWI.Enabled = false;
            this.btnCreateWI.Enabled = false;
            this.btnSendAttachments.Enabled = false;
            InitSelectedProject();

            // Disabled first and enabled only when a matching attachment is found below, so a task
            // without one keeps it off.
            this.btnOpenAttachedWI.Enabled = false;

            var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;
            if (task != null)
            {
                foreach (Outlook.Attachment att in task.Attachments)
                {
                    // The suffix test is case-sensitive, so "bug.wi" enables the button but
                    // "bug.WI" does not; the loop stops at the first match.
                    if (!string.IsNullOrEmpty(att.FileName) && att.FileName.EndsWith(".wi"))
                    {
                        this.btnOpenAttachedWI.Enabled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs from Load, on the inspector's thread, so the buttons stay disabled until the
        /// store connects; every exception is swallowed and leaves them disabled.
        /// </summary>
        private void InitSelectedProject()
        {
            try
            {
                var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

                if (task != null)
                {
                    // User properties written by btnSelectTP_Click; when both are present and
                    // non-empty they take precedence over any folder link or favorite.
                    var project = task.ItemProperties["TeamProject"];
                    var teamServer = task.ItemProperties["TeamServer"];

                    bool bProjectFound = false;
                    // Both names must be non-empty, because an empty server name cannot build a
                    // TeamFoundationServer and an empty project name cannot index Projects in
                    // InitWorkItemTypes.
                    if (project != null &&
                        !string.IsNullOrEmpty(project.Value.ToString()) &&
                        teamServer != null &&
                        !string.IsNullOrEmpty(teamServer.Value.ToString()))
                    {
                        m_WorkItemStore = new Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItemStore(new Microsoft.TeamFoundation.Client.TeamFoundationServer(teamServer.Value.ToString()));
                        m_projectName = project.Value.ToString();
                        this.splitButton1.Label = m_projectName;
                        bProjectFound  = true;                        
                    }

                    if (!bProjectFound)
                    {
                        // Second source: a link registered for the containing folder, keyed by the
                        // folder's EntryID, so every task in a linked folder shares that project.
                        var folder = task.Parent as Outlook.MAPIFolder;

                        if (folder != null && TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
                        {
                            var teamProjectLink = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);

                            m_WorkItemStore = new Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItemStore(new Microsoft.TeamFoundation.Client.TeamFoundationServer(teamProjectLink.TeamServerName));
                            m_projectName = teamProjectLink.TeamProjectName;
                            this.splitButton1.Label = teamProjectLink.TeamProjectName;
                            bProjectFound  = true;
                        }
                    }

                    // Last resort: this branch sets bProjectFound unconditionally, so whenever no
                    // exception occurs by this point the buttons below get enabled.
                    if (!bProjectFound)
                    {
                        var favoriteProject = FavoritesTeamProjectManager.GetDefaultTeamProject();

                        m_WorkItemStore = new Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItemStore(new Microsoft.TeamFoundation.Client.TeamFoundationServer(favoriteProject.TeamServerName));
                        m_projectName = favoriteProject.TeamProjectName;
                        this.splitButton1.Label = favoriteProject.TeamProjectName;
                        bProjectFound = true;
                    }

                    if (bProjectFound)
                    {
                        this.btnAttachWI.Enabled = true;
                        this.btnCreateWI.Enabled = true;
                        this.btnSendAttachments.Enabled = true;
                        // Runs only after both fields are set, since it indexes the store by the
                        // project name.
                        InitWorkItemTypes();

                    }
                }
            }
            catch
            {

            }
        }

        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            using (SelectTeamProjectForm dlg = new SelectTeamProjectForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    this.splitButton1.Label = dlg.ProjectName;
                    // The store is built from the dialog's server name, while the task property
                    // below records ServerUri, and that property is what InitSelectedProject reads
                    // when the task is reopened.
                    m_WorkItemStore = new WorkItemStore(dlg.ServerName);
                    m_projectName = dlg.ProjectName;

                    this.btnAttachWI.Enabled = true;
                    this.btnCreateWI.Enabled = true;
                    this.btnSendAttachments.Enabled = true;

                    var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

                    if (task != null)
                    {
                        var project = task.ItemProperties["TeamProject"];
                        if (project == null)
                        {
                            // Creating a missing property and then fetching it again gives a
                            // non-null handle to assign; AddToFolderFields is false, so the field
                            // is added to this item only.
                            task.ItemProperties.Add("TeamProject", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                            project = task.ItemProperties["TeamProject"];
                        }

                        project.Value = dlg.ProjectName;

                        var teamServer = task.ItemProperties["TeamServer"];
                        if (teamServer == null)
                        {
                            task.ItemProperties.Add("TeamServer", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                            teamServer = task.ItemProperties["TeamServer"];
                        }
                        teamServer.Value = dlg.ServerUri;

                        // Saving persists the two properties, so reopening this task resolves the
                        // same project through the first branch of InitSelectedProject.
                        task.Save();
                        InitWorkItemTypes();
                    }
                }
            }
        }

        private void InitWorkItemTypes()
        {
            // Clearing first keeps types from a previously selected project out of the list.
            if (this.btnCreateWI.Items.Count > 0)
            {
                this.btnCreateWI.Items.Clear();
            }

            // The placeholder has no Tag, so choosing it yields a null WorkItemType in
            // btnCreateWI_SelectionChanged and nothing is created.
            RibbonDropDownItem ddEmpty = new RibbonDropDownItem();
            ddEmpty.Label = "select type";
            this.btnCreateWI.Items.Add(ddEmpty);

            foreach (WorkItemType wiType in m_WorkItemStore.Projects[m_projectName].WorkItemTypes)
            {
                RibbonDropDownItem ddItem = new RibbonDropDownItem();
                ddItem.Label = wiType.Name;
                // The Tag carries the type object itself, which the selection handler uses to
                // create the new item.
                ddItem.Tag = wiType;


                this.btnCreateWI.Items.Add(ddItem);
            }
        }
        
        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            var task = ((Outlook.Inspector)this.Ribbon.Context).CurrentItem as Outlook.TaskItem;

            if (task != null)
            {
                // Receives the current store and project name, so it uses whichever project is
                // selected at click time.
                using (UploadAttachmentsForm dlg = new UploadAttachmentsForm(m_WorkItemStore, m_projectName, task.Attachments))
                {
                    dlg.ShowDialog();
                }
            }
        }

        private void btnCreateWI_SelectionChanged(object sender, RibbonControlEventArgs e)
        {

            var selectedItem = this.btnCreateWI.SelectedItem;

            // A failed cast and the placeholder's missing Tag both leave wiType null, and both
            // skip the whole creation path.
            WorkItemType wiType = selectedItem.Tag as WorkItemType;

            if (wiType != null)
            {
                var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

                if (task != null)
                {
                    // The new item is prefilled with the task subject as its title and is saved
                    // only if the viewer returns OK.
                    var wi = wiType.NewWorkItem();
                    wi.Title = task.Subject;

                    using (WIViewerForm wiViewer = new WIViewerForm(m_WorkItemStore, wi, true))
                    {
                        if (wiViewer.ShowDialog() == DialogResult.OK)
                        {
                            // Saving before the id is read is what gives the work item the id that
                            // gets appended below.
                            wi.Save();

                            // Holds a semicolon-terminated id list; for example, "" becomes "42;"
                            // after creating item 42, then "42;57;" after item 57.
                            var taskWIsProperty = task.ItemProperties["RelatedWIIds"];
                            if (taskWIsProperty == null)
                            {
                                task.ItemProperties.Add("RelatedWIIds", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                                taskWIsProperty = task.ItemProperties["RelatedWIIds"];
                                // Initialising the new property to "" means the ToString call
                                // below reads an empty list instead of a missing value.
                                taskWIsProperty.Value = "";
                            }

                            string strWIIds = taskWIsProperty.Value.ToString();
                            strWIIds += wi.Id + ";";

                            taskWIsProperty.Value = strWIIds;

                            task.Save();
                        }
                    }
                }
            }
        }       

        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {           
            var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

            if (task != null)
            {
                using (SelectWorkItemForm dlg = new SelectWorkItemForm(m_WorkItemStore, m_projectName, task.Subject))
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        // The task is written to the roaming application data folder under the
                        // file name and format chosen in the dialog.
                        string strAppDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                        string strFileName = dlg.FileName;
                        Outlook.OlSaveAsType fileFormat = dlg.FileFormat;

                        // For example, with the name "Task.msg" this gives "<AppData>\Task.msg",
                        // and that path is passed both to SaveAs and to the new Attachment.
                        string fileFullPath = strAppDataFolder + "\\" + strFileName;

                        //
                        // Save task as file
                        //
                        task.SaveAs(fileFullPath, fileFormat);

                        //
                        // Attach 'task' file to work item
                        //
                        dlg.SelectedWorkItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(fileFullPath, null));
                        // The attachment is added to the work item in memory only; this Save is
                        // what uploads it.
                        dlg.SelectedWorkItem.Save();
                    }
                }
            }
        }

        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

            if (task != null)
            {
                using (DownloadAttachmentsForm dlg = new DownloadAttachmentsForm())
                {
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        foreach (KeyValuePair<string, string> documentDetails in dlg.WssDocumentsToDownload)
                        {
                            string wssServerDocumentRelativeUri = documentDetails.Key;
                            string serverName = documentDetails.Value;

                            // Each document's server is resolved separately, so documents from
                            // different servers in one selection each get their own SharePoint
                            // base URL.
                            TeamFoundationServer tfs = new TeamFoundationServer(serverName);
                            IRegistration registration = (IRegistration)tfs.GetService(typeof(IRegistration));
                            // Only the first "Wss" registration entry is read, and among its
                            // interfaces the last one named BaseSiteUrl wins.
                            RegistrationEntry[] entries = registration.GetRegistrationEntries("Wss");
                            string wssSiteUrl = null;
                            foreach (ServiceInterface serviceInterface in entries[0].ServiceInterfaces)
                            {
                                if (serviceInterface.Name == "BaseSiteUrl")
                                    wssSiteUrl = serviceInterface.Url;
                            }

                            string fullUrl = wssSiteUrl + "/" + wssServerDocumentRelativeUri;

                            // Takes the text after the last slash; "Shared Documents/Spec.docx"
                            // gives "Spec.docx", and a path with no slash gives LastIndexOf -1, so
                            // the whole string is kept.
                            string fileName = wssServerDocumentRelativeUri.Substring(wssServerDocumentRelativeUri.LastIndexOf("/") + 1, wssServerDocumentRelativeUri.Length - (wssServerDocumentRelativeUri.LastIndexOf("/") + 1));


                            if (!dlg.InsertAsHtmlLink) //Add document as attachment to task
                            {
                                using (WebClient client = new WebClient())
                                {
                                    // The download uses the current Windows credentials.
                                    client.UseDefaultCredentials = true;

                                    string tempFolder = System.IO.Path.GetTempPath() + "\\";

                                    client.DownloadFile(fullUrl, tempFolder + fileName);

                                    // The attachment is added by value, which lets the temporary
                                    // download be deleted right after.
                                    task.Attachments.Add(tempFolder + fileName, Outlook.OlAttachmentType.olByValue, Type.Missing, fileName);
                                    File.Delete(tempFolder + fileName);
                                }
                            }
                            else //Add link to DWSS document to task body
                            {
                                // Each link is a quoted URL followed by CRLF and is inserted at
                                // the start of the body, so with several documents the last one
                                // processed appears first.
                                var strLink = string.Format("\"{0}\" \r\n", fullUrl);

                                // A null body is replaced outright because Insert cannot be called
                                // on null.
                                if (task.Body == null)
                                {
                                    task.Body = strLink;
                                }
                                else
                                {
                                    task.Body = task.Body.Insert(0, strLink);
                                }
                            }
                        }
                    }
                }
            }
        }

        private void button1_Click(object sender, RibbonControlEventArgs e)
        {  
            using (TeamReportViewerForm dlg = new TeamReportViewerForm())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    var task = ((Outlook.Inspector)this.Context).CurrentItem as Outlook.TaskItem;

                    if (task != null)
                    {
                        // The report file at the dialog's FilePath is attached by value; nothing
                        // is saved here, so the change stays in the open inspector until the user
                        // saves.
                        task.Attachments.Add(dlg.FilePath, Outlook.OlAttachmentType.olByValue);
                    }
                }
            }
        }        
    }
}
