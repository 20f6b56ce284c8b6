/*
 * Outlook appointment-inspector ribbon that ties the open appointment to a Team Foundation team
 * project and runs work-item, report and portal-document actions against it. On Load, the
 * project-dependent buttons are disabled, and InitSelectedProject fills m_WorkItemStore and
 * m_projectName from the first source that yields a project. The work-item and upload handlers
 * then read those two fields. InitWorkItemTypes rebuilds the Create drop-down from that store, and
 * choosing a type there creates a work item pre-filled from the appointment and appends its id to
 * the appointment. Choosing a project by hand writes it back into the appointment's custom
 * properties, so the next Load finds it first.
 */
namespace OWIPlguin.Ribbons
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Renlavio.Outlook.WorkItems.Extension;
    using Microsoft.Office.Interop.Outlook;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.TeamFoundation.Client;
    using Microsoft.TeamFoundation.Server;
    using Microsoft.TeamFoundation.WorkItemTracking.Client;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Managers = OWIPlguin.Managers;
    using Microsoft.TeamFoundation.WorkItemTracking.Common;
    using RibbonGroup = Microsoft.Office.Tools.Ribbon.RibbonGroup;
    using TeamProjectLink = global::Outlook.WorkItems.Extension.Managers.TeamProjectManager.TeamProjectLink;
    using TeamProjectLinksManager = global::Outlook.WorkItems.Extension.Managers.TeamProjectManager.TeamProjectLinksManager;

    /// <summary>
    /// Each instance serves one inspector: every handler reads the current appointment through
    /// Context, so actions always apply to the item that inspector is showing.
    /// </summary>
    public class OWIRibbonAppointment : OfficeRibbon
    {
        internal RibbonTab tab1;
        internal RibbonGroup group1;
        internal RibbonSplitButton splitButton1;
        internal RibbonButton btnSelectTP;
        internal RibbonSeparator separator2;
        internal RibbonDropDown btnCreateWI;
        internal RibbonButton btnAttachWI;
        internal RibbonButton btnOpenAttachedWI;
        internal RibbonSeparator separator1;
        internal RibbonButton btnRelatedWI;
        internal RibbonGroup group3;
        internal RibbonButton button1;
        internal RibbonGroup group2;
        internal RibbonButton btnSendAttachments;
        internal RibbonButton button2;

        /// <summary>
        /// Stays null until a project is resolved; in both assignment paths the buttons that pass
        /// it on are enabled only after it has been set.
        /// </summary>
        private WorkItemStore m_WorkItemStore;
        /// <summary>
        /// Used as the key into m_WorkItemStore.Projects when the work-item types are listed, so it
        /// must name a project on the store's server.
        /// </summary>
        private string m_projectName;

        /// <summary>
        /// Holds designer components; Dispose releases them only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public OWIRibbonAppointment()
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

        /// <summary>
        /// Builds one "Team" tab with three groups and wires the handlers; RibbonType
        /// "Microsoft.Outlook.Appointment" is what shows this ribbon in appointment inspectors
        /// only.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OWIRibbonAppointment));
            this.tab1 = new RibbonTab();
            this.group1 = new RibbonGroup();
            this.splitButton1 = new RibbonSplitButton();
            this.btnSelectTP = new RibbonButton();
            this.separator2 = new RibbonSeparator();
            this.btnCreateWI = new RibbonDropDown();
            this.btnAttachWI = new RibbonButton();
            this.btnOpenAttachedWI = new RibbonButton();
            this.separator1 = new RibbonSeparator();
            this.btnRelatedWI = new RibbonButton();
            this.group3 = new RibbonGroup();
            this.button1 = new RibbonButton();
            this.group2 = new RibbonGroup();
            this.btnSendAttachments = new RibbonButton();
            this.button2 = new RibbonButton();
            this.tab1.SuspendLayout();
            this.group1.SuspendLayout();
            this.group3.SuspendLayout();
            this.group2.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Groups.Add(this.group3);
            this.tab1.Groups.Add(this.group2);
            this.tab1.Label = "Team";
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.Items.Add(this.splitButton1);
            this.group1.Items.Add(this.separator2);
            this.group1.Items.Add(this.btnCreateWI);
            this.group1.Items.Add(this.btnAttachWI);
            this.group1.Items.Add(this.btnOpenAttachedWI);
            this.group1.Items.Add(this.separator1);
            this.group1.Items.Add(this.btnRelatedWI);
            this.group1.Label = "Work Items";
            this.group1.Name = "group1";
            // 
            // splitButton1
            // 
            this.splitButton1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.splitButton1.Image = ((System.Drawing.Image)(resources.GetObject("splitButton1.Image")));
            this.splitButton1.Items.Add(this.btnSelectTP);
            this.splitButton1.Label = "splitButton1";
            this.splitButton1.Name = "splitButton1";
            this.splitButton1.ScreenTip = "Select Team Project";
            // 
            // btnSelectTP
            // 
            this.btnSelectTP.Image = ((System.Drawing.Image)(resources.GetObject("btnSelectTP.Image")));
            this.btnSelectTP.Label = "Select Team Project...";
            this.btnSelectTP.Name = "btnSelectTP";
            this.btnSelectTP.ShowImage = true;
            this.btnSelectTP.Click += new System.EventHandler<RibbonControlEventArgs>(this.btnSelectTP_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // btnCreateWI
            // 
            this.btnCreateWI.Image = ((System.Drawing.Image)(resources.GetObject("btnCreateWI.Image")));
            this.btnCreateWI.Label = "Create";
            this.btnCreateWI.Name = "btnCreateWI";
            this.btnCreateWI.ScreenTip = "Create new Work Item";
            this.btnCreateWI.ShowImage = true;
            this.btnCreateWI.SelectionChanged += new System.EventHandler<RibbonControlEventArgs>(this.btnCreateWI_SelectionChanged);
            // 
            // btnAttachWI
            // 
            this.btnAttachWI.Description = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.Image = ((System.Drawing.Image)(resources.GetObject("btnAttachWI.Image")));
            this.btnAttachWI.Label = "Attach to a Work Item";
            this.btnAttachWI.Name = "btnAttachWI";
            this.btnAttachWI.ScreenTip = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.ShowImage = true;
            this.btnAttachWI.Click += new System.EventHandler<RibbonControlEventArgs>(this.btnAttachWI_Click);
            // 
            // btnOpenAttachedWI
            // 
            this.btnOpenAttachedWI.Label = "Open Attached Work Item";
            this.btnOpenAttachedWI.Name = "btnOpenAttachedWI";
            this.btnOpenAttachedWI.Visible = false;
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // btnRelatedWI
            // 
            this.btnRelatedWI.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.btnRelatedWI.Image = ((System.Drawing.Image)(resources.GetObject("btnRelatedWI.Image")));
            this.btnRelatedWI.Label = "Related Work Items";
            this.btnRelatedWI.Name = "btnRelatedWI";
            this.btnRelatedWI.ScreenTip = "Find Related Work Items";
            this.btnRelatedWI.ShowImage = true;
            // 
            // group3
            // 
            this.group3.Items.Add(this.button1);
            this.group3.Label = "Reports";
            this.group3.Name = "group3";
            // 
            // button1
            // 
            this.button1.ControlSize = Microsoft.Office.Core.RibbonControlSize.RibbonControlSizeLarge;
            this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
            this.button1.Label = "Insert Report";
            this.button1.Name = "button1";
            this.button1.ShowImage = true;
            this.button1.Click += new System.EventHandler<RibbonControlEventArgs>(this.button1_Click);
            // 
            // group2
            // 
            this.group2.Items.Add(this.btnSendAttachments);
            this.group2.Items.Add(this.button2);
            this.group2.Label = "Team Portal";
            this.group2.Name = "group2";
            // 
            // btnSendAttachments
            // 
            this.btnSendAttachments.Image = ((System.Drawing.Image)(resources.GetObject("btnSendAttachments.Image")));
            this.btnSendAttachments.Label = "Send Attachments to Team Portal";
            this.btnSendAttachments.Name = "btnSendAttachments";
            this.btnSendAttachments.ScreenTip = "Send attachments of mail message to Team Portal WSS";
            this.btnSendAttachments.ShowImage = true;
            this.btnSendAttachments.Click += new System.EventHandler<RibbonControlEventArgs>(this.btnSendAttachments_Click);
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Label = "Attach Document to Appointment";
            this.button2.Name = "button2";
            this.button2.ShowImage = true;
            this.button2.Click += new System.EventHandler<RibbonControlEventArgs>(this.button2_Click);
            // 
            // OWIRibbonAppointment
            // 
            this.Name = "OWIRibbonAppointment";
            this.RibbonType = "Microsoft.Outlook.Appointment";
            this.Tabs.Add(this.tab1);
            this.Load += new System.EventHandler<RibbonUIEventArgs>(this.OWIRibbonAppointment_Load);
            this.tab1.ResumeLayout(false);
            this.tab1.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.ResumeLayout(false);
        }

        private void OWIRibbonAppointment_Load(object sender, RibbonUIEventArgs e)
        {
            // Default caption; InitSelectedProject overwrites it only when a project source
            // succeeds.
            splitButton1.Label = "No project selected";

            btnAttachWI.Enabled = false;
            btnCreateWI.Enabled = false;
            btnSendAttachments.Enabled = false;

            // The three buttons are disabled first and stay disabled until InitSelectedProject
            // enables them.
            InitSelectedProject();

            // Cleared before the scan so it ends up enabled only when the current item carries a
            // matching attachment.
            btnOpenAttachedWI.Enabled = false;

            // The as-cast yields null for non-appointment items, which skips the scan and leaves
            // the button disabled.
            AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
            if (appointmentItem != null)
            {
                foreach (Outlook.Attachment attachment in appointmentItem.Attachments)
                {
                    // EndsWith is case-sensitive here, so "x.WI" does not match; the loop stops at
                    // the first ".wi" file.
                    if ((!String.IsNullOrEmpty(attachment.FileName)) && (attachment.FileName.EndsWith(".wi")))
                    {
                        btnOpenAttachedWI.Enabled = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs from the Load handler, on the inspector's thread. The first source that yields a
        /// project wins: the item's
        /// own TeamProject/TeamServer properties, then a link stored for the parent folder, then
        /// the default favourite. Any exception is swallowed, which leaves the buttons disabled and
        /// the label at "No project selected".
        /// </summary>
        private void InitSelectedProject()
        {
            // InitWorkItemTypes runs inside this try, so a failure while listing types is
            // swallowed too, but only after the buttons have already been enabled.
            try
            {
                AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
                if (appointmentItem != null)
                {
                    // Both properties are checked for null before use, so a missing property just
                    // moves the search on.
                    Outlook.ItemProperty teamProject = appointmentItem.ItemProperties["TeamProject"];
                    Outlook.ItemProperty teamServer = appointmentItem.ItemProperties["TeamServer"];
                    bool isHandled = false;

                    // Project and server must both be non-empty; either one alone does not count
                    // and the folder link is tried next.
                    if ((teamProject != null) && (!String.IsNullOrEmpty(teamProject.Value.ToString())) &&
                        (teamServer != null) && (!String.IsNullOrEmpty(teamServer.Value.ToString())))
                    {
                        m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(teamServer.Value.ToString()));
                        m_projectName = teamProject.Value.ToString();
                        splitButton1.Label = m_projectName;
                        isHandled = true;
                    }

                    if (!isHandled)
                    {
                        // The parent folder's EntryID is the key under which a folder-to-project
                        // link is stored.
                        MAPIFolder parentFolder = appointmentItem.Parent as MAPIFolder;
                        if ((parentFolder != null) && TeamProjectLinksManager.ContainsTeamProjectLink(parentFolder.EntryID))
                        {
                            TeamProjectLink teamProjectLink = TeamProjectLinksManager.GetTeamProjectLink(parentFolder.EntryID);
                            m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(teamProjectLink.TeamServerName));
                            m_projectName = teamProjectLink.TeamProjectName;
                            splitButton1.Label = teamProjectLink.TeamProjectName;
                            isHandled = true;
                        }
                    }

                    if (!isHandled)
                    {
                        // Reached whenever neither the item nor its folder supplied a project; if
                        // this lookup or the connection throws, the catch leaves the buttons
                        // disabled.
                        global::Outlook.WorkItems.Extension.Managers.FavoriteTeamProject tp = global::Outlook.WorkItems.Extension.Managers.FavoritesTeamProjectManager.GetDefaultTeamProject();
                        m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(tp.TeamServerName));
                        m_projectName = tp.TeamProjectName;
                        splitButton1.Label = tp.TeamProjectName;
                        isHandled = true;
                    }

                    if (isHandled)
                    {
                        btnAttachWI.Enabled = true;
                        btnCreateWI.Enabled = true;
                        btnSendAttachments.Enabled = true;
                        // Must come after the store and project name are assigned, because it
                        // reads both.
                        InitWorkItemTypes();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user pick team-portal documents and either attaches a downloaded copy of each
        /// or prepends a quoted link to each one in the appointment body.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;

            if (appointmentItem == null)
            {
                return;
            }

            using (OWIPlguin.Forms.DownloadAttachmentsForm dlgSelectDocsToDownload = new OWIPlguin.Forms.DownloadAttachmentsForm())
            {
                if (dlgSelectDocsToDownload.ShowDialog() == DialogResult.OK)
                {
                    // Key is the document path relative to the portal site; Value is the server
                    // name used to look up that site.
                    foreach (KeyValuePair<String, String> docItem in dlgSelectDocsToDownload.WssDocumentsToDownload)
                    {
                        String wssDocumentPath = docItem.Key;
                        String wssServerName = docItem.Value;
                        TeamFoundationServer tfs = new TeamFoundationServer(wssServerName);
                        // The site root comes from the server's "Wss" registration entry; only the
                        // first entry is read, and if several interfaces are named BaseSiteUrl the
                        // last one wins.
                        IRegistration registration = (IRegistration)tfs.GetService(typeof(IRegistration));
                        RegistrationEntry[] entries = registration.GetRegistrationEntries("Wss");
                        String wssPath = null;

                        foreach (ServiceInterface serviceInterface in entries[0].ServiceInterfaces)
                        {
                            if (serviceInterface.Name == "BaseSiteUrl")
                                wssPath = serviceInterface.Url;

                        }

                        String fullPathServer = wssPath + "/" + wssDocumentPath;
                        // Takes the text after the last slash, e.g. "Shared Documents/Plan.doc"
                        // has '/' at 16, so Substring(17, 25 - 17) gives "Plan.doc"; with no slash
                        // LastIndexOf is -1 and the whole path is kept.
                        String filename = wssDocumentPath.Substring(wssDocumentPath.LastIndexOf("/") + 1, wssDocumentPath.Length - (wssDocumentPath.LastIndexOf("/") + 1));

                        if (dlgSelectDocsToDownload.InsertAsHtmlLink == false)
                        {
                            using (System.Net.WebClient client = new System.Net.WebClient())
                            {
                                // Sends the current Windows credentials to the portal.
                                client.UseDefaultCredentials = true;
                                String tempDir = Path.GetTempPath() + "\\";
                                client.DownloadFile(fullPathServer, tempDir + filename);

                                // olByValue embeds a copy in the item, which is why the temporary
                                // file can be deleted straight afterwards.
                                appointmentItem.Attachments.Add(tempDir + filename, Outlook.OlAttachmentType.olByValue, Type.Missing, filename);
                                File.Delete(tempDir + filename);
                            }
                        }
                        else
                        {
                            // Insert at position 0 prepends, so with several documents the last
                            // one processed ends up at the top of the body.
                            String htmlLink = String.Format("\"{0}\" \r\n", fullPathServer);
                            if (appointmentItem.Body == null)
                            {
                                appointmentItem.Body = htmlLink;
                            }
                            else
                            {
                                appointmentItem.Body = appointmentItem.Body.Insert(0, htmlLink);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hands the current store, project name and the appointment's own attachments collection
        /// to the upload dialog; nothing here changes the appointment.
        /// </summary>
        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            Outlook.AppointmentItem appointmentItem = ((Outlook.Inspector)this.Ribbon.Context).CurrentItem as Outlook.AppointmentItem;
            if (appointmentItem != null)
            {
                using (OWIPlguin.Forms.UploadAttachmentsForm uploadAttachments = new OWIPlguin.Forms.UploadAttachmentsForm(m_WorkItemStore, m_projectName, appointmentItem.Attachments))
                {
                    uploadAttachments.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Manual project choice: updates the ribbon state, enables the project-dependent buttons
        /// and stores the choice on the appointment.
        /// </summary>
        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            using (OWIPlguin.Forms.SelectTeamProjectForm selectTP = new OWIPlguin.Forms.SelectTeamProjectForm())
            {
                if (selectTP.ShowDialog() == DialogResult.OK)
                {
                    splitButton1.Label = selectTP.ProjectName;

                    // Builds the store from the dialog's server name, while ServerUri is what gets
                    // persisted below.
                    m_WorkItemStore = new WorkItemStore(selectTP.ServerName);
                    m_projectName = selectTP.ProjectName;

                    btnAttachWI.Enabled = true;
                    btnCreateWI.Enabled = true;
                    btnSendAttachments.Enabled = true;

                    AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
                    if (appointmentItem != null)
                    {
                        Outlook.ItemProperty teamProject = appointmentItem.ItemProperties["TeamProject"];
                        if (teamProject == null)
                        {
                            // The third argument false adds the property to this item only, not to
                            // the folder's fields.
                            appointmentItem.ItemProperties.Add("TeamProject", Outlook.OlUserPropertyType.olText, false);
                            teamProject = appointmentItem.ItemProperties["TeamProject"];
                        }
                        teamProject.Value = selectTP.ProjectName;

                        Outlook.ItemProperty teamServer = appointmentItem.ItemProperties["TeamServer"];
                        if (teamServer == null)
                        {
                            appointmentItem.ItemProperties.Add("TeamServer", Outlook.OlUserPropertyType.olText, false);
                            teamServer = appointmentItem.ItemProperties["TeamServer"];
                        }
                        // On the next Load, InitSelectedProject passes this stored value to
                        // TeamFoundationServer, so it takes precedence over folder links and
                        // favourites.
                        teamServer.Value = selectTP.ServerUri;

                        // Saving persists both properties with the item so a reopened appointment
                        // picks up the same project.
                        appointmentItem.Save();

                        // Called only when an appointment is open; otherwise the drop-down keeps
                        // its earlier entries.
                        InitWorkItemTypes();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the drop-down from scratch, so calling it again after a project change leaves
        /// no stale types.
        /// </summary>
        private void InitWorkItemTypes()
        {
            if (btnCreateWI.Items.Count > 0)
            {
                btnCreateWI.Items.Clear();
            }

            // Placeholder entry with no Tag; selecting it makes the Tag cast in
            // btnCreateWI_SelectionChanged yield null, so nothing happens.
            RibbonDropDownItem selectType = new RibbonDropDownItem();
            selectType.Label = "select type";
            btnCreateWI.Items.Add(selectType);

            foreach (WorkItemType workType in m_WorkItemStore.Projects[m_projectName].WorkItemTypes)
            {
                RibbonDropDownItem item = new RibbonDropDownItem();
                item.Label = workType.Name;
                // The Tag carries the WorkItemType itself, so the selection handler can create an
                // item without a second lookup.
                item.Tag = workType;
                btnCreateWI.Items.Add(item);
            }
        }

        private void btnCreateWI_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            RibbonDropDownItem selectedItem = btnCreateWI.SelectedItem;

            WorkItemType workType = selectedItem.Tag as WorkItemType;
            if (workType != null)
            {
                AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
                if (appointmentItem != null)
                {
                    // New work item takes its title from the subject and its start and finish
                    // dates from the appointment; this relies on the type defining "Start Date"
                    // and "Finish Date" fields.
                    WorkItem workItem = workType.NewWorkItem();
                    workItem.Title = appointmentItem.Subject;
                    workItem.Fields["Start Date"].Value = appointmentItem.Start;
                    workItem.Fields["Finish Date"].Value = appointmentItem.End;

                    using (OWIPlguin.Forms.WIViewerForm viewer = new OWIPlguin.Forms.WIViewerForm(m_WorkItemStore, workItem, true))
                    {
                        if (viewer.ShowDialog() == DialogResult.OK)
                        {
                            // Saved only when the viewer returns OK; on cancel the new item is
                            // never saved.
                            workItem.Save();

                            Outlook.ItemProperty wiIds = appointmentItem.ItemProperties["RelatedWIIds"];
                            if (wiIds == null)
                            {
                                appointmentItem.ItemProperties.Add("RelatedWIIds", Outlook.OlUserPropertyType.olText, false);
                                wiIds = appointmentItem.ItemProperties["RelatedWIIds"];
                                // Starting at "" lets the ToString below work on a freshly added
                                // property.
                                wiIds.Value = "";
                            }
                            String ids = wiIds.Value.ToString();
                            // Ids form a semicolon-terminated list, e.g. "12;" with new id 40
                            // becomes "12;40;".
                            ids += workItem.Id + ";";
                            wiIds.Value = ids;

                            // Persists the updated id list with the appointment.
                            appointmentItem.Save();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports the appointment to a temporary file in the format the dialog chose, attaches
        /// that file to the chosen work item and saves the work item.
        /// </summary>
        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
            if (appointmentItem != null)
            {
                using (OWIPlguin.Forms.SelectWorkItemForm selectWorkItem = new OWIPlguin.Forms.SelectWorkItemForm(m_WorkItemStore, m_projectName, appointmentItem.Subject))
                {
                    if (selectWorkItem.ShowDialog() == DialogResult.OK)
                    {
                        String tempDir = Path.GetTempPath();
                        String fileName = selectWorkItem.FileName;
                        Outlook.OlSaveAsType fileFormat = selectWorkItem.FileFormat;
                        // The file name comes from the dialog; a second attach with the same name
                        // reuses the same temporary path.
                        String tempFile = tempDir + "\\" + fileName;
                        appointmentItem.SaveAs(tempFile, fileFormat);
                        selectWorkItem.SelectedWorkItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(tempFile, null));
                        selectWorkItem.SelectedWorkItem.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Opens the report viewer and, on OK, embeds the file at its FilePath into the open
        /// appointment.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            using (OWIPlguin.Forms.TeamReportViewerForm dlgReportViewer = new OWIPlguin.Forms.TeamReportViewerForm())
            {
                if (dlgReportViewer.ShowDialog() == DialogResult.OK)
                {
                    AppointmentItem appointmentItem = ((Outlook.Inspector)this.Context).CurrentItem as AppointmentItem;
                    if (appointmentItem != null)
                    {
                        appointmentItem.Attachments.Add(dlgReportViewer.FilePath, Outlook.OlAttachmentType.olByValue);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Typed accessors over the add-in's ribbons; each property returns the ribbon of that type
    /// through GetRibbon.
    /// </summary>
    internal class ThisRibbonCollection : RibbonReadOnlyCollection
    {
        internal OWIRibbonAppointment OWIRibbonAppointment
        {
            get { return this.GetRibbon<OWIRibbonAppointment>(); }
        }

        internal OWIRibbonTask OWIRibbonTask
        {
            get { return this.GetRibbon<OWIRibbonTask>(); }
        }

        public ThisRibbonCollection()
        {
        }
    }

}
