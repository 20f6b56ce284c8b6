/*
 * Ribbon logic for an Outlook task inspector that links the open task to a Team Foundation project
 * and lets the user create work items, attach the task to work items, upload its attachments and
 * pull documents or reports into it. On load, a project is resolved from, in turn, the task's
 * TeamProject/TeamServer user properties, a project link registered for the task's parent folder,
 * and then the default favorite project. The result is kept in m_WorkItemStore and m_projectName,
 * which the type list and the create, attach and upload handlers read. Choosing a project by hand
 * writes it back into the task's properties. Each work item created or attached from the task has
 * its ID appended to the task's RelatedWIIds property.
 */
using Microsoft.Office.Tools.Ribbon;
using System;
using System.Collections.Generic;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Outlook.WorkItems.Extension.Managers;
using System.IO;
using Microsoft.Office.Core;
using System.Net;
using Outlook.WorkItems.Extension.Addin.Forms;

namespace Outlook.WorkItems.Extension.Addin.Ribbons
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    public partial class OWIRibbonTask
    {

        #region Fields


        /// <summary>
        /// Work item store of the resolved project's collection. It is set on successful resolution
        /// or manual selection, and the buttons that rely on it stay disabled until then.
        /// </summary>
        private WorkItemStore m_WorkItemStore;
        /// <summary>
        /// Key used to look up the project in m_WorkItemStore.Projects, and passed to the forms.
        /// </summary>
        private string m_projectName;

        #endregion

        #region Methods

        #region Ribbon

        private void OWIRibbonTask_Load(object sender, RibbonUIEventArgs e)
        {
            // Shown when resolution fails; replaced by the project name once a project is resolved
            // or selected.
            splitButton1.Label = "No project selected";
            btnAttachWI.Enabled = false;
            btnCreateWI.Enabled = false;
            btnSendAttachments.Enabled = false;

            // The buttons stay disabled until a project has been resolved.
            InitSelectedProject();
        }

        private void InitSelectedProject()
        {
            // Any exception here is caught and dropped, such as a malformed server URI, an
            // unreachable server, or a Context that is not an Inspector. The controls keep
            // whatever state they had reached, so the buttons stay disabled unless
            // InitWorkItemTypes finished.
            try
            {

                var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
                if (item != null)
                {
                    // The null checks below treat a missing property as unresolved, so the task
                    // falls through to the folder link.
                    Outlook.ItemProperty tpProp = item.ItemProperties["TeamProject"];
                    Outlook.ItemProperty svrProp = item.ItemProperties["TeamServer"];
                    bool isResolved = false;

                    // Both values must be non-empty; for example, a project name with a blank
                    // server moves on to the folder lookup.
                    if (tpProp != null && !string.IsNullOrEmpty(tpProp.Value.ToString()) && svrProp != null && !string.IsNullOrEmpty(svrProp.Value.ToString()))
                    {
                        var collection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(svrProp.Value.ToString()));
                        this.m_WorkItemStore = (WorkItemStore)collection.GetService(typeof(WorkItemStore));
                        m_projectName = tpProp.Value.ToString();
                        splitButton1.Label = m_projectName;
                        isResolved = true;
                    }

                    if (isResolved == false)
                    {
                        // Folder links are keyed by the parent folder's EntryID, so every task in
                        // a linked folder gets that folder's project.
                        Outlook.MAPIFolder parent = item.Parent != null ? item.Parent as Outlook.MAPIFolder : null;

                        if (parent != null && TeamProjectLinksManager.ContainsTeamProjectLink(parent.EntryID))
                        {
                            TeamProjectLink teamProjectLink = TeamProjectLinksManager.GetTeamProjectLink(parent.EntryID);

                            var collection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(teamProjectLink.TeamServerUri));
                            this.m_WorkItemStore = (WorkItemStore)collection.GetService(typeof(WorkItemStore));
                            m_projectName = teamProjectLink.TeamProjectName;
                            splitButton1.Label = teamProjectLink.TeamProjectName;
                            isResolved = true;
                        }
                    }

                    if (isResolved == false)
                    {
                        // This last fallback runs whenever the earlier two fail. Any exception
                        // from a missing or unusable default lands in the catch, leaving the
                        // buttons disabled.
                        var favoriteTP = FavoritesTeamProjectManager.GetDefaultTeamProject();

                        var collection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(favoriteTP.TeamServerUri));
                        this.m_WorkItemStore = (WorkItemStore)collection.GetService(typeof(WorkItemStore));
                        m_projectName = favoriteTP.TeamProjectName;
                        splitButton1.Label = favoriteTP.TeamProjectName;
                        isResolved = true;
                    }

                    if (isResolved)
                    {
                        // Runs only after m_WorkItemStore and m_projectName are both set, since it
                        // reads the project's work item types through them; the buttons are
                        // enabled only once it has.
                        InitWorkItemTypes();

                        btnAttachWI.Enabled = true;
                        btnCreateWI.Enabled = true;
                        btnSendAttachments.Enabled = true;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets the store and name and enables the buttons before looking at the task. It then
        /// stores the choice in the task's TeamProject/TeamServer properties, so the first branch
        /// of InitSelectedProject picks it up the next time the inspector opens. If Context yields
        /// no TaskItem, the dropdown keeps its previous types.
        /// </summary>
        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            using (SelectTeamProjectForm form = new SelectTeamProjectForm())
            {
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    splitButton1.Label = form.ProjectName;
                    var collection = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(form.ServerUri));
                    this.m_WorkItemStore = (WorkItemStore)collection.GetService(typeof(WorkItemStore));
                    m_projectName = form.ProjectName;
                    btnAttachWI.Enabled = true;
                    btnCreateWI.Enabled = true;
                    btnSendAttachments.Enabled = true;

                    var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
                    if(item != null){
                        Outlook.ItemProperty tpProp = item.ItemProperties["TeamProject"];
                        if (tpProp == null)
                        {
                            // The property is created with addToFolderFields set to false, then
                            // looked up again so its value can be set.
                            item.ItemProperties.Add("TeamProject", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                            tpProp = item.ItemProperties["TeamProject"];
                        }
                        tpProp.Value = form.ProjectName;
                        Outlook.ItemProperty tpSvrProp = item.ItemProperties["TeamServer"];
                        if (tpSvrProp == null)
                        {
                            item.ItemProperties.Add("TeamServer", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                            tpSvrProp = item.ItemProperties["TeamServer"];
                        }
                        tpSvrProp.Value = form.ServerUri;
                        // A single Save persists both properties.
                        item.Save();

                        InitWorkItemTypes();
                    }
                }
            }
        }


        
        #endregion

        #region Work Item Toolbar

        /// <summary>
        /// Rebuilds the create dropdown. Entry 0 is a placeholder with no Tag, followed by one
        /// entry per work item type with the WorkItemType in Tag. A project with types Bug and Task
        /// yields three entries: "select type", "Bug", "Task". An unknown m_projectName makes the
        /// Projects lookup throw.
        /// </summary>
        private void InitWorkItemTypes()
        {

            if (btnCreateWI.Items.Count > 0)
            {
                btnCreateWI.Items.Clear();
            }

            RibbonDropDownItem placeholder = new RibbonDropDownItem();
            placeholder.Label = "select type";
            btnCreateWI.Items.Add(placeholder);


            foreach (WorkItemType wt in m_WorkItemStore.Projects[m_projectName].WorkItemTypes)
            {
                RibbonDropDownItem typeItem = new RibbonDropDownItem();
                typeItem.Label = wt.Name;
                typeItem.Tag = wt;
                btnCreateWI.Items.Add(typeItem);
            }
        }

        /// <summary>
        /// The upload form gets the current store and project plus the task's attachment
        /// collection; the result is not read back.
        /// </summary>
        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            var item = ((Outlook.Inspector)Ribbon.Context).CurrentItem as Outlook.TaskItem;
            if (item != null)
            {
                using (UploadAttachmentsForm form = new UploadAttachmentsForm(this.m_WorkItemStore, m_projectName, item.Attachments))
                {
                    form.ShowDialog();
                }
            }
        }

        /// <summary>
        /// Selecting the placeholder yields a null Tag, so only the reset at the end runs. For a
        /// real type, the mapping form can prefill fields from task properties. The viewer is shown
        /// whether or not mapping was confirmed, and only the viewer's OK saves the item.
        /// </summary>
        private void btnCreateWI_SelectionChanged(object sender, RibbonControlEventArgs e)
        {

            var selectedItem = btnCreateWI.SelectedItem;

            var wit = selectedItem.Tag as WorkItemType;
            if (wit != null)
            {
                var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
                if (item != null)
                {
                    // This is held in memory only; it is discarded unless the viewer below returns
                    // OK.
                    WorkItem createdWorkItem = wit.NewWorkItem();
                    WorkItemMapping mapping = new WorkItemMapping();
                    using (DefineMappingForm docForm = new DefineMappingForm(wit, item.Application, mapping, false, false))
                    {
                        if (docForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            foreach (MappingField mf in docForm.Mapping.MappingFields)
                            {
                                // A value from the task field takes precedence over the static
                                // value. When the task lacks the field or it is empty and no static
                                // value is given, the work item keeps the type's default for that field.
                                if (!string.IsNullOrEmpty(mf.MessageFieldName) && item.ItemProperties[mf.MessageFieldName] != null && item.ItemProperties[mf.MessageFieldName].Value != null)
                                {
                                    createdWorkItem.Fields[mf.WIFieldName].Value = item.ItemProperties[mf.MessageFieldName].Value;
                                }
                                else if (!string.IsNullOrEmpty(mf.StaticValue))
                                {
                                    createdWorkItem.Fields[mf.WIFieldName].Value = mf.StaticValue;
                                }
                            }
                        }
                    }

                    using (WIViewerForm form = new WIViewerForm(this.m_WorkItemStore, createdWorkItem, true))
                    {
                        if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            createdWorkItem.Save();

                            // If the property is missing it is created with an empty string, so
                            // the ToString below always has a value to append to.
                            Outlook.ItemProperty wiIDsProp = item.ItemProperties["RelatedWIIds"];
                            if (wiIDsProp == null)
                            {
                                item.ItemProperties.Add("RelatedWIIds", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                                wiIDsProp = item.ItemProperties["RelatedWIIds"];
                                wiIDsProp.Value = "";
                            }

                            // IDs accumulate with a trailing semicolon: "12;" plus new ID 34 gives
                            // "12;34;".
                            string ids = wiIDsProp.Value.ToString();
                            ids = ids + createdWorkItem.Id + ";";
                            wiIDsProp.Value = ids;

                            item.Save();
                        }
                    }
                }
            }

            // Returns the dropdown to the placeholder, so picking the same type again counts as a
            // change and raises this handler again.
            btnCreateWI.SelectedItemIndex = 0;
        }

        /// <summary>
        /// The user picks a work item, file name and save format. The task is written to the temp
        /// folder in that format, and optionally the task's by-value attachments are copied there
        /// and added too. The task file is then added, the work item saved once, and its ID
        /// appended to RelatedWIIds.
        /// </summary>
        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {
            var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
            if (item != null)
            {

                using (SelectWorkItemForm form = new SelectWorkItemForm(this.m_WorkItemStore, m_projectName, item.Subject))
                {
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        WorkItem workItem = form.SelectedWorkItem;

                        String tempFolderPath = System.IO.Path.GetTempPath();
                        string fileName = form.FileName;
                        Outlook.OlSaveAsType fileFormat = form.FileFormat;


                        // save the task item
                        string path = System.IO.Path.Combine(tempFolderPath, fileName);
                        // The file is written to disk first because a work item attachment is
                        // built from a local path.
                        item.SaveAs(path, fileFormat);

                        // add mail attachments
                        if (form.AddMailAttachments)
                        {
                            foreach (Outlook.Attachment attachment in item.Attachments)
                            {
                                // Only by-value attachments are saved to disk and added; other
                                // attachment types are skipped.
                                if (attachment.Type == Outlook.OlAttachmentType.olByValue)
                                {

                                    string attachmentPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), attachment.FileName);
                                    attachment.SaveAsFile(attachmentPath);
                                    workItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(attachmentPath));
                                }
                            }
                        }


                        // save to Work Item
                        workItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(path));
                        // This single Save commits every attachment added above, including the
                        // mail attachments.
                        workItem.Save();

                        Outlook.ItemProperty wiIDsProp = item.ItemProperties["RelatedWIIds"];
                        if (wiIDsProp == null)
                        {
                            item.ItemProperties.Add("RelatedWIIds", Outlook.OlUserPropertyType.olText, false, Type.Missing);
                            wiIDsProp = item.ItemProperties["RelatedWIIds"];
                            wiIDsProp.Value = "";
                        }

                        string ids = wiIDsProp.Value.ToString();
                        ids = ids + workItem.Id + ";";
                        wiIDsProp.Value = ids;

                        item.Save();

                    }
                }
            }

        }

        /// <summary>
        /// For each document chosen in the portal form, either downloads it and attaches it to the
        /// task by value, or inserts its address at the top of the task body. The dictionary key is
        /// the document's address; the value is not read here.
        /// </summary>
        private void button2_Click(object sender, RibbonControlEventArgs e)
        {
            var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
            if (item != null)
            {
                using (DownloadAttachmentsForm form = new DownloadAttachmentsForm())
                {
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {

                        foreach (KeyValuePair<string, string> selectedDoc in form.WssDocumentsToDownload)
                        {
                            string selectedDocLocation = selectedDoc.Key;

                            string attachmentDisplayName = selectedDocLocation.Substring(selectedDocLocation.LastIndexOf("/") + 1, selectedDocLocation.Length - (selectedDocLocation.LastIndexOf("/") + 1));

                            if (!form.InsertAsHtmlLink)
                            {
                                using (WebClient webClient = new WebClient())
                                {
                                    // The download is made with the current Windows user's
                                    // credentials.
                                    webClient.UseDefaultCredentials = true;
                                    String workFolder = System.IO.Path.GetTempPath() + @"\";
                                    webClient.DownloadFile(selectedDocLocation, workFolder + attachmentDisplayName);

                                    // The attachment's display name is the same name derived from
                                    // the address, not the full path.
                                    item.Attachments.Add(workFolder + attachmentDisplayName, Outlook.OlAttachmentType.olByValue, Type.Missing, attachmentDisplayName);
                                }
                            }
                            else
                            {
                                // Each address is wrapped in quotes and followed by CRLF, then
                                // inserted at position 0. With several documents, the last one
                                // processed ends up first in the body.
                                string insertLinkString = string.Format("\"{0}\" \r\n", selectedDocLocation);

                                // An empty body is replaced outright rather than inserted into.
                                if (item.Body == null)
                                {
                                    item.Body = insertLinkString;
                                }
                                else
                                {
                                    item.Body = item.Body.Insert(0, insertLinkString);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The report form is shown even when no task is open. Its file is attached by value only
        /// if the inspector's item is a TaskItem.
        /// </summary>
        private void button1_Click(object sender, RibbonControlEventArgs e)
        {
            using (TeamReportViewerForm form = new TeamReportViewerForm())
            {
                if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    var item = ((Outlook.Inspector)Context).CurrentItem as Outlook.TaskItem;
                    if (item != null)
                    {
                        item.Attachments.Add(form.FilePath, Outlook.OlAttachmentType.olByValue, Type.Missing, Type.Missing);
                    }

                }
            }
        }

        #endregion

        #endregion
    }

}
