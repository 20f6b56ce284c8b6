/*
 * Adds a Team tab to Outlook appointment windows that ties the open appointment to a Team
 * Foundation team project and its work items. On load it picks a project from stored appointment
 * properties, a folder link or the default favorite. It caches that project's WorkItemStore and
 * name in two fields and enables the work item buttons; choosing a project later overwrites the
 * same fields and stores the choice back on the appointment. Creating or attaching a work item
 * appends its id to the appointment's RelatedWIIds text property, which the related work items
 * button later splits and loads. Other buttons attach portal documents, upload attachments, insert
 * a report file and open a build's web page from a BuildUri property.
 */
namespace Outlook.WorkItems.Extension.Addin.Ribbons
{
    using Microsoft.Office.Interop.Outlook;
    using Microsoft.Office.Tools.Ribbon;
    using Microsoft.TeamFoundation.Client;
    using Microsoft.TeamFoundation.Common;
    using Microsoft.TeamFoundation.WorkItemTracking.Client;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Net;
    using System.Reflection;
    using System.Windows.Forms;
    using Outlook.WorkItems.Extension.Addin.Forms;
    using Outlook.WorkItems.Extension.Managers;
    using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
    using RelatedWorkItemsForm = OWIPlguin.RelatedWorkItemsForm;

    /// <summary>
    /// The ribbon is bound to appointment inspectors through RibbonType in InitializeComponent.
    /// Each handler reads the open item through Context cast to Inspector and only acts when
    /// CurrentItem is an AppointmentItem.
    /// </summary>
    public class OWIRibbonAppointment : OfficeRibbon
    {
        /// <summary>
        /// Releases only the designer container when disposing; the cached work item store and
        /// project name are not touched here.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components = null;

        /// <summary>
        /// InitializeComponent creates and wires every ribbon control, so it must run before Load
        /// reads or changes any of them.
        /// </summary>
        public OWIRibbonAppointment()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Puts the ribbon in its no-project state and then lets InitSelectedProject enable the
        /// work item buttons. The build report button is handled on its own: it is disabled only
        /// when the appointment has no BuildUri user property.
        /// </summary>
        private void OWIRibbonAppointment_Load(object sender, RibbonUIEventArgs e)
        {
            this.splitButton1.Label = "No project selected";
            this.btnAttachWI.Enabled = false;
            this.btnCreateWI.Enabled = false;
            this.btnSendAttachments.Enabled = false;
            this.btnRelatedWI.Enabled = false;
            // The four buttons stay disabled until the project lookup succeeds.
            this.InitSelectedProject();
            // When CurrentItem is not an appointment, the build report button keeps its designer
            // state, which leaves it enabled.
            AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
            if (item != null)
            {
                UserProperty property = item.UserProperties.Find("BuildUri", Missing.Value);
                if (property == null)
                    this.btnShowBuildReport.Enabled = false;
            }
            
        }

        /// <summary>
        /// Picks the team project in order: properties stored on the appointment, then a link
        /// registered for its parent folder, then the default favorite. Any failure, such as an
        /// unreachable server or no default favorite, is swallowed, leaving the buttons disabled
        /// and the label as "No project selected", or as the project whose work item types could
        /// not be read.
        /// </summary>
        private void InitSelectedProject()
        {
            try
            {
                AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
                if (item != null)
                {
                    ItemProperty projectProperty = item.ItemProperties["TeamProject"];
                    ItemProperty serverProperty = item.ItemProperties["TeamServer"];
                    bool projectFound = false;
                    // The stored properties are used only when both project and server are
                    // non-empty; if either is missing, the lookup falls through to the folder
                    // link.
                    if (((projectProperty != null) && !string.IsNullOrEmpty(projectProperty.Value.ToString())) && ((serverProperty != null) && !string.IsNullOrEmpty(serverProperty.Value.ToString())))
                    {
                        // The server value is the project collection address, and GetService
                        // supplies the WorkItemStore that every later work item action uses.
                        TfsTeamProjectCollection projectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(serverProperty.Value.ToString()));
                        this.m_WorkItemStore = projectCollection.GetService<WorkItemStore>();
                        this.m_projectName = projectProperty.Value.ToString();
                        this.splitButton1.Label = this.m_projectName;
                        projectFound = true;
                    }
                    if (!projectFound)
                    {
                        // Parent is the folder holding the appointment, and its EntryID is the key
                        // under which TeamProjectLinksManager keeps folder-to-project links.
                        MAPIFolder folder = item.Parent as MAPIFolder;
                        if ((folder != null) && TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
                        {
                            TeamProjectLink teamProjectLink = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);
                            TfsTeamProjectCollection projectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(teamProjectLink.TeamServerUri));
                            this.m_WorkItemStore = projectCollection.GetService<WorkItemStore>();
                            this.m_projectName = teamProjectLink.TeamProjectName;
                            this.splitButton1.Label = teamProjectLink.TeamProjectName;
                            projectFound = true;
                        }
                    }
                    if (!projectFound)
                    {
                        FavoriteTeamProject defaultTeamProject = FavoritesTeamProjectManager.GetDefaultTeamProject();
                        TfsTeamProjectCollection projectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(defaultTeamProject.TeamServerUri));
                        this.m_WorkItemStore = projectCollection.GetService<WorkItemStore>();
                        this.m_projectName = defaultTeamProject.TeamProjectName;
                        this.splitButton1.Label = defaultTeamProject.TeamProjectName;
                        projectFound = true;
                    }
                    // projectFound is true on every path that reaches this check without throwing.
                    // InitWorkItemTypes runs before the buttons are enabled, so if it throws they
                    // are not enabled.
                    if (projectFound)
                    {
                        this.InitWorkItemTypes();
                        this.btnAttachWI.Enabled = true;
                        this.btnCreateWI.Enabled = true;
                        this.btnSendAttachments.Enabled = true;
                        this.btnRelatedWI.Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Lets the user pick team portal documents. Each document is either downloaded to the temp
        /// folder and attached as a copy, or added as a quoted link line at the top of the body.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;

            if (item != null)
            {
                using (DownloadAttachmentsForm form = new DownloadAttachmentsForm())
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        foreach (KeyValuePair<string, string> pair in form.WssDocumentsToDownload)
                        {
                            string path = pair.Key;
                            // The file name is the text after the last '/'; for example,
                            // "a/docs/plan.docx" gives "plan.docx". With no '/', LastIndexOf
                            // returns -1, so the start is 0 and the whole path is used.
                            string filename = path.Substring(path.LastIndexOf(@"/") + 1, path.Length - (path.LastIndexOf("/") + 1));
                            if (!form.InsertAsHtmlLink)
                            {
                                using (WebClient client = new WebClient())
                                {
                                    client.UseDefaultCredentials = true;
                                    // Each download is attached by value right after it is
                                    // written. A later document with the same name reuses the temp
                                    // file without changing the copies already attached.
                                    string tempFolder = System.IO.Path.GetTempPath() + @"\";
                                    client.DownloadFile(path, tempFolder + filename);
                                    item.Attachments.Add(tempFolder + filename, OlAttachmentType.olByValue, Missing.Value, filename);
                                }
                            }
                            else
                            {
                                // Each link is inserted at position 0, so with several documents
                                // the last one processed ends up first in the body.
                                string link = string.Format("\"{0}\" \r\n", path);
                                if (item.Body == null)
                                {
                                    item.Body = link;
                                }
                                else
                                {
                                    item.Body = item.Body.Insert(0, link);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Passes the cached store, project name and the appointment's attachments to the upload
        /// form. The button is enabled only after a project has been resolved, so the store is set
        /// before this can run.
        /// </summary>
        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem item = ((Inspector)this.Ribbon.Context).CurrentItem as AppointmentItem;
            if (item != null)
            {
                using (Forms.UploadAttachmentsForm form = new Forms.UploadAttachmentsForm(this.m_WorkItemStore, this.m_projectName, item.Attachments))
                {
                    form.ShowDialog();
                }
            }
            
        }

        /// <summary>
        /// Replaces the current project with the user's choice and enables the work item buttons.
        /// It then writes the project and server onto the appointment, so InitSelectedProject picks
        /// them first the next time the appointment opens.
        /// </summary>
        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            using (SelectTeamProjectForm form = new SelectTeamProjectForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    this.splitButton1.Label = form.ProjectName;
                    TfsTeamProjectCollection projectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(form.ServerUri));
                    this.m_WorkItemStore = projectCollection.GetService<WorkItemStore>();
                    this.m_projectName = form.ProjectName;
                    this.btnAttachWI.Enabled = true;
                    this.btnCreateWI.Enabled = true;
                    this.btnSendAttachments.Enabled = true;
                    this.btnRelatedWI.Enabled = true;
                    AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
                    if (item != null)
                    {
                        ItemProperty projectProperty = item.ItemProperties["TeamProject"];
                        // A missing property is created as text and then read back by name before
                        // its value is written.
                        if (projectProperty == null)
                        {
                            item.ItemProperties.Add("TeamProject", OlUserPropertyType.olText, false, Missing.Value);
                            projectProperty = item.ItemProperties["TeamProject"];
                        }
                        projectProperty.Value = form.ProjectName;
                        ItemProperty serverProperty = item.ItemProperties["TeamServer"];
                        if (serverProperty == null)
                        {
                            item.ItemProperties.Add("TeamServer", OlUserPropertyType.olText, false, Missing.Value);
                            serverProperty = item.ItemProperties["TeamServer"];
                        }
                        serverProperty.Value = form.ServerUri;
                        // Save commits the new properties, and InitWorkItemTypes then refills the
                        // Create list for the newly chosen project.
                        item.Save();
                        this.InitWorkItemTypes();
                    }
                    
                }
            }
        }

        /// <summary>
        /// Rebuilds the Create drop-down. Index 0 is a "select type" entry with no Tag, followed by
        /// one entry per work item type of m_projectName with the WorkItemType in its Tag.
        /// Selecting the untagged entry does nothing in btnCreateWI_SelectionChanged.
        /// </summary>
        private void InitWorkItemTypes()
        {
            if (this.btnCreateWI.Items.Count > 0)
            {
                this.btnCreateWI.Items.Clear();
            }
            RibbonDropDownItem placeholder = new RibbonDropDownItem();
            placeholder.Label = "select type";
            this.btnCreateWI.Items.Add(placeholder);
            // The indexer throws when the name is not in the store; when called from
            // InitSelectedProject, that exception is swallowed and the buttons stay disabled.
            foreach (WorkItemType type in this.m_WorkItemStore.Projects[this.m_projectName].WorkItemTypes)
            {
                RibbonDropDownItem typeItem = new RibbonDropDownItem();
                typeItem.Label = type.Name;
                typeItem.Tag = type;
                this.btnCreateWI.Items.Add(typeItem);
            }
        }

        /// <summary>
        /// Creates a work item of the chosen type and pre-fills it from the appointment through a
        /// user-defined mapping. It shows the item for editing, and on OK saves it and records its
        /// id on the appointment.
        /// </summary>
        private void btnCreateWI_SelectionChanged(object sender, RibbonControlEventArgs e)
        {
            RibbonDropDownItem selectedItem = this.btnCreateWI.SelectedItem;
            WorkItemType workItemType = selectedItem.Tag as WorkItemType;
            if (workItemType != null)
            {
                AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
                if (item != null)
                {
                    
                    // The work item is created before the mapping dialog. If the mapping is
                    // cancelled, the viewer still opens with the unmapped work item.
                    WorkItem workItem = workItemType.NewWorkItem();
                    WorkItemMapping mapping = new WorkItemMapping();
                    using (DefineMappingForm form = new DefineMappingForm(workItemType, item.Application, mapping, false, false))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // A mapped appointment field wins over a static value; a mapped field
                            // the appointment lacks counts as empty. A field with neither is left
                            // at the work item's default.
                            foreach (MappingField field in form.Mapping.MappingFields)
                            {
                                if (!string.IsNullOrEmpty(field.MessageFieldName) && (item.ItemProperties[field.MessageFieldName] != null) && (item.ItemProperties[field.MessageFieldName].Value != null))
                                {
                                    workItem.Fields[field.WIFieldName].Value = item.ItemProperties[field.MessageFieldName].Value;
                                }
                                else if (!string.IsNullOrEmpty(field.StaticValue))
                                {
                                    workItem.Fields[field.WIFieldName].Value = field.StaticValue;
                                }

                            }
                        }
                    }
                    // Only OK in the viewer saves the work item; cancelling leaves the new item
                    // unsaved and nothing is written to the appointment.
                    using (WIViewerForm viewerForm = new WIViewerForm(this.m_WorkItemStore, workItem, true))
                    {
                        if (viewerForm.ShowDialog() == DialogResult.OK)
                        {
                            workItem.Save();
                            // RelatedWIIds holds ids as text, each followed by ';'. Starting from
                            // "", saving item 12 gives "12;", and then item 57 gives "12;57;".
                            // btnRelatedWI_Click splits on ';' to read them back.
                            ItemProperty property = item.ItemProperties["RelatedWIIds"];
                            if (property == null)
                            {
                                item.ItemProperties.Add("RelatedWIIds", OlUserPropertyType.olText, false, Missing.Value);
                                property = item.ItemProperties["RelatedWIIds"];
                                property.Value = "";
                            }
                            string relatedIds = property.Value.ToString();
                            relatedIds = relatedIds + workItem.Id + ";";
                            property.Value = relatedIds;
                            item.Save();
                        }
                    }
                   
                   
                }
            }
            // Resets the drop-down to the placeholder, so choosing the same type again is still a
            // change and raises SelectionChanged.
            this.btnCreateWI.SelectedItemIndex = 0;
        }

        /// <summary>
        /// Saves the appointment as a file in the chosen format under the temp folder and
        /// optionally adds its by-value attachments. It then attaches the saved file to the
        /// selected work item, saves the work item and appends its id to RelatedWIIds, as creation
        /// does.
        /// </summary>
        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
            if (item != null)
            {
                using (Forms.SelectWorkItemForm form = new Forms.SelectWorkItemForm(this.m_WorkItemStore, this.m_projectName, item.Subject))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        WorkItem selectedWorkItem = form.SelectedWorkItem;
                        string tempPath = System.IO.Path.GetTempPath();
                        string fileName = form.FileName;
                        OlSaveAsType fileFormat = form.FileFormat;
                        string path = System.IO.Path.Combine(tempPath, fileName);
                        item.SaveAs(path, fileFormat);
                        if (form.AddMailAttachments)
                        {
                            foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in item.Attachments)
                            {
                                // Only by-value attachments are written out and added to the work
                                // item; attachments of any other type are skipped.
                                if (attachment.Type == OlAttachmentType.olByValue)
                                {
                                    string attachmentPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), attachment.FileName);
                                    attachment.SaveAsFile(attachmentPath);
                                    selectedWorkItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(attachmentPath));
                                }
                            }
                        }
                        // The appointment file is added after its own attachments, and a single
                        // Save sends all of them to the server.
                        selectedWorkItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(path));
                        selectedWorkItem.Save();
                        ItemProperty property = item.ItemProperties["RelatedWIIds"];
                        if (property == null)
                        {
                            item.ItemProperties.Add("RelatedWIIds", OlUserPropertyType.olText, false, Missing.Value);
                            property = item.ItemProperties["RelatedWIIds"];
                            property.Value = "";
                        }
                        string relatedIds = property.Value.ToString();
                        relatedIds = relatedIds + selectedWorkItem.Id + ";";
                        property.Value = relatedIds;
                        item.Save();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches the file chosen in the report viewer by value; Missing.Value for position and
        /// display name leaves both to Outlook.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            using (TeamReportViewerForm form = new TeamReportViewerForm())
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
                    if (item != null)
                    {
                        
                        item.Attachments.Add(form.FilePath, OlAttachmentType.olByValue, Missing.Value, Missing.Value);
                    }
                }
            }
        }

        /// <summary>
        /// BuildUri must hold the collection address and the build URI joined by '#'. After the
        /// split, part 0 opens the collection and part 1 is turned into the build's details page,
        /// which Process.Start opens. A value without '#' does nothing.
        /// </summary>
        private void button3_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
            if (item != null)
            {
                UserProperty property = item.UserProperties.Find("BuildUri", Missing.Value);
                if ((property != null) && (property.Value != null))
                {
                    string buildUri = property.Value.ToString();
                    if (buildUri.Contains("#"))
                    {
                        string[] uriParts = buildUri.Split(new char[] { '#' });
                        TfsTeamProjectCollection projectCollection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(uriParts[0]));
                        TswaClientHyperlinkService service = projectCollection.GetService<TswaClientHyperlinkService>();
                        // The null check skips opening anything when the collection supplies no
                        // hyperlink service.
                        if (service != null)
                        {
                            Uri uri = service.GetViewBuildDetailsUrl(new Uri(uriParts[1]));
                            Process.Start(uri.ToString());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits RelatedWIIds on ';' and fetches each id from the current store. For example,
        /// "12;57;" gives "12", "57" and an empty tail; TryParse rejects the empty piece, so only
        /// 12 and 57 are loaded.
        /// </summary>
        private void btnRelatedWI_Click(object sender, RibbonControlEventArgs e)
        {
            AppointmentItem item = ((Inspector)this.Context).CurrentItem as AppointmentItem;
            if (item != null)
            {
                ItemProperty property = item.ItemProperties["RelatedWIIds"];
                if ((property != null) && (property.Value != null))
                {
                    List<Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem> wiList = new List<Microsoft.TeamFoundation.WorkItemTracking.Client.WorkItem>();
                    string relatedIds = property.Value.ToString();
                    foreach (string idText in relatedIds.Split(new char[] { ';' }))
                    {
                        int workItemId = -1;
                        if (int.TryParse(idText, out workItemId))
                        {
                            // Ids are resolved against m_WorkItemStore, which is the collection
                            // currently selected on this ribbon.
                            wiList.Add(this.m_WorkItemStore.GetWorkItem(workItemId));
                        }
                    }
                    using (RelatedWorkItemsForm form = new RelatedWorkItemsForm(wiList))
                    {
                        form.ShowDialog();
                    }
                }
                else
                {
                    // Only a missing or null property reaches this message; an empty string still
                    // opens the form with an empty list.
                    MessageBox.Show("There are no work items related to this message", "No Work Items", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }





        internal RibbonTab tab1;
        internal RibbonGroup group1;
        /// <summary>
        /// Its Label shows the current project name, or "No project selected" until a project is
        /// resolved.
        /// </summary>
        internal RibbonSplitButton splitButton1;
        internal RibbonButton btnSelectTP;
        internal RibbonSeparator separator2;
        internal RibbonDropDown btnCreateWI;
        internal RibbonButton btnAttachWI;
        internal RibbonSeparator separator1;
        internal RibbonButton btnRelatedWI;
        internal RibbonGroup group3;
        internal RibbonButton button1;
        internal RibbonGroup group2;
        internal RibbonButton btnSendAttachments;
        internal RibbonButton button2;
        internal RibbonGroup group4;
        internal RibbonButton btnShowBuildReport;
        /// <summary>
        /// The store and project name are shared by every work item handler. InitSelectedProject or
        /// btnSelectTP_Click sets them together, and both stay null until one of them succeeds.
        /// </summary>
        private WorkItemStore m_WorkItemStore;
        private string m_projectName;

        /// <summary>
        /// Builds the Team tab with four groups (work items, reports, team portal, build) and loads
        /// each control's image from the class resources. It also wires the Click and
        /// SelectionChanged handlers and binds the ribbon to appointment inspectors, with layout
        /// suspended while the control tree is assembled.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OWIRibbonAppointment));
            this.tab1 = new RibbonTab();
            this.group1 = new RibbonGroup();
            this.btnCreateWI = new RibbonDropDown();
            this.separator1 = new RibbonSeparator();
            this.btnRelatedWI = new RibbonButton();
            this.separator2 = new RibbonSeparator();
            this.splitButton1 = new RibbonSplitButton();
            this.btnSelectTP = new RibbonButton();
            this.btnAttachWI = new RibbonButton();
            this.group3 = new RibbonGroup();
            this.button1 = new RibbonButton();
            this.group2 = new RibbonGroup();
            this.btnSendAttachments = new RibbonButton();
            this.group4 = new RibbonGroup();
            this.btnShowBuildReport = new RibbonButton();
            this.button2 = new RibbonButton();
            this.tab1.SuspendLayout();
            this.group1.SuspendLayout();
            this.group3.SuspendLayout();
            this.group2.SuspendLayout();
            this.group4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tab1
            // 
            this.tab1.Groups.Add(this.group1);
            this.tab1.Groups.Add(this.group3);
            this.tab1.Groups.Add(this.group2);
            this.tab1.Groups.Add(this.group4);
            this.tab1.Label = "Team";
            this.tab1.Name = "tab1";
            // 
            // group1
            // 
            this.group1.Items.Add(this.splitButton1);
            this.group1.Items.Add(this.separator2);
            this.group1.Items.Add(this.btnCreateWI);
            this.group1.Items.Add(this.btnAttachWI);
            this.group1.Items.Add(this.separator1);
            this.group1.Items.Add(this.btnRelatedWI);
            this.group1.Label = "Work Items";
            this.group1.Name = "group1";
            // 
            // btnCreateWI
            // 
            this.btnCreateWI.Image = ((System.Drawing.Image)(resources.GetObject("btnCreateWI.Image")));
            this.btnCreateWI.Label = "Create";
            this.btnCreateWI.Name = "btnCreateWI";
            this.btnCreateWI.ScreenTip = "Create new Work Item";
            this.btnCreateWI.ShowImage = true;
            this.btnCreateWI.SelectionChanged += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnCreateWI_SelectionChanged);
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
            this.btnRelatedWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnRelatedWI_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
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
            this.btnSelectTP.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSelectTP_Click);
            // 
            // btnAttachWI
            // 
            this.btnAttachWI.Description = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.Image = ((System.Drawing.Image)(resources.GetObject("btnAttachWI.Image")));
            this.btnAttachWI.Label = "Attach to a Work Item";
            this.btnAttachWI.Name = "btnAttachWI";
            this.btnAttachWI.ScreenTip = "Attach mail message or attachments to a Work Item";
            this.btnAttachWI.ShowImage = true;
            this.btnAttachWI.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnAttachWI_Click);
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
            this.button1.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button1_Click);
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
            this.btnSendAttachments.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.btnSendAttachments_Click);
            // 
            // group4
            // 
            this.group4.Items.Add(this.btnShowBuildReport);
            this.group4.Label = "Build";
            this.group4.Name = "group4";
            // 
            // btnShowBuildReport
            // 
            this.btnShowBuildReport.Image = ((System.Drawing.Image)(resources.GetObject("btnShowBuildReport.Image")));
            this.btnShowBuildReport.Label = "Show Build Report";
            this.btnShowBuildReport.Name = "btnShowBuildReport";
            this.btnShowBuildReport.ScreenTip = "Show Build Report";
            this.btnShowBuildReport.ShowImage = true;
            this.btnShowBuildReport.SuperTip = "Open The Build Report in TFS Web Access";
            this.btnShowBuildReport.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
            this.button2.Label = "Attach Document to Appointment";
            this.button2.Name = "button2";
            this.button2.ScreenTip = "Attach Document to Appointment";
            this.button2.ShowImage = true;
            this.button2.Click += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonControlEventArgs>(this.button2_Click);
            // 
            // OWIRibbonAppointment
            // 
            this.Name = "OWIRibbonAppointment";
            this.RibbonType = "Microsoft.Outlook.Appointment";
            this.Tabs.Add(this.tab1);
            this.Load += new System.EventHandler<Microsoft.Office.Tools.Ribbon.RibbonUIEventArgs>(this.OWIRibbonAppointment_Load);
            this.tab1.ResumeLayout(false);
            this.tab1.PerformLayout();
            this.group1.ResumeLayout(false);
            this.group1.PerformLayout();
            this.group3.ResumeLayout(false);
            this.group3.PerformLayout();
            this.group2.ResumeLayout(false);
            this.group2.PerformLayout();
            this.group4.ResumeLayout(false);
            this.group4.PerformLayout();
            this.ResumeLayout(false);

        }

        
    }
}
