/*
 * Ribbon for the mail read window that ties the open message to a Team Foundation team project and
 * opens work item dialogs for it. On load the three action buttons start disabled. They are
 * enabled once a project is known, either from the TeamProject and TeamServer user properties
 * stored on the message or from the project picker, which writes those properties back and saves
 * the message. The work item store and project name are shared fields set in those two places and
 * passed to each dialog, so the action buttons rely on one of them having run first.
 */
namespace OWIPlguin
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Office.Tools.Ribbon;
    using System.Windows.Forms;
    using Microsoft.TeamFoundation.Proxy;
    using Microsoft.TeamFoundation.WorkItemTracking.Client;
    using Microsoft.Office.Interop.Outlook;
    using Microsoft.Win32;
    using Microsoft.TeamFoundation.Client;
    using OWIPlguin.Forms;

    public partial class OWIRibbonMail
    {
        public OWIRibbonMail()
        {
            InitializeComponent();
        }

        private void OWIRibbonMail_Load(object sender, RibbonUIEventArgs e)
        {
            // Buttons are switched off first so they stay off when the message carries no stored
            // project; InitSelectedProject turns them on only when it finds one.
            splitButton1.Label = "No project selected";
            btnAttachWI.Enabled = false;
            btnCreateWI.Enabled = false;
            btnSendAttachments.Enabled = false;
            InitSelectedProject();
        }
        private void InitSelectedProject()
        {
            // Context is cast to an Inspector and its current item to MailItem; any other item
            // type throws an InvalidCastException here.
            MailItem item = (MailItem)((Inspector)Context).CurrentItem;
            ItemProperty projectProperty = item.ItemProperties["TeamProject"];
            ItemProperty serverProperty = item.ItemProperties["TeamServer"];

            // Both properties must exist and hold non-empty text, otherwise the ribbon keeps its
            // disabled "No project selected" state.
            if (projectProperty != null &&
                !string.IsNullOrEmpty(projectProperty.Value.ToString()) &&
                serverProperty != null &&
                !string.IsNullOrEmpty(serverProperty.Value.ToString()))
            {
                // The stored server text is what btnSelectTP_Click writes from
                // SelectedServer.Name, so reopening the message reconnects to the same server.
                m_WorkItemStore = new WorkItemStore(new TeamFoundationServer(serverProperty.Value.ToString()));
                m_projectName = projectProperty.Value.ToString();
                splitButton1.Label = m_projectName;
                btnAttachWI.Enabled = true;
                btnCreateWI.Enabled = true;
                btnSendAttachments.Enabled = true;
            }
        }
        private static string appDataFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OWIPlugin";
        private string itemDataPath;

     
        /// <summary>
        /// Stays null until a project is restored or picked; the dialogs receive it as it stands.
        /// </summary>
        WorkItemStore m_WorkItemStore = null;
        string m_projectName = null;

        private void btnSelectTP_Click(object sender, RibbonControlEventArgs e)
        {
            // DefaultSelectedProjects maps a server URI to a list of project URIs. Building that
            // preselection opens a WorkItemStore and looks the project up by name before the
            // dialog is shown.
            DomainProjectPicker projectPicker = new DomainProjectPicker(DomainProjectPickerMode.AllowProjectSelect);
            projectPicker.SelectedServer = new TeamFoundationServer("team.example");
            projectPicker.DefaultSelectedProjects = new System.Collections.SortedList();
            System.Collections.ArrayList defaultProjects = new System.Collections.ArrayList();
            defaultProjects.Add(new WorkItemStore(projectPicker.SelectedServer).Projects["Renlavio.CRMExtensions"].Uri.ToString());
            projectPicker.DefaultSelectedProjects.Add(projectPicker.SelectedServer.Uri.ToString(), defaultProjects);
            
            if (projectPicker.ShowDialog() == DialogResult.OK)
            {
                // Only the first selected project is used, even if more are returned.
                if (projectPicker.SelectedProjects.Count() > 0)
                {
                    Microsoft.TeamFoundation.Server.ProjectInfo teamProject = projectPicker.SelectedProjects[0];
                    this.splitButton1.Label = teamProject.Name;
                    m_WorkItemStore = new WorkItemStore(projectPicker.SelectedServer);
                    m_projectName = teamProject.Name;
                    btnAttachWI.Enabled = true;
                    btnCreateWI.Enabled = true;
                    btnSendAttachments.Enabled = true;

                    MailItem item = (MailItem)((Inspector)Context).CurrentItem;
                    ItemProperty itemProject = item.ItemProperties["TeamProject"];
                    // A user property has to be added before it can be set, and the lookup is
                    // repeated to get the new property object.
                    if (itemProject == null)
                    {
                        item.ItemProperties.Add("TeamProject", OlUserPropertyType.olText, false);
                        itemProject = item.ItemProperties["TeamProject"];
                    }

                    itemProject.Value = teamProject.Name;
                    ItemProperty itemServer = item.ItemProperties["TeamServer"];
                    if (itemServer == null)
                    {
                        item.ItemProperties.Add("TeamServer", OlUserPropertyType.olText, false);
                        itemServer = item.ItemProperties["TeamServer"];
                    }
                    itemServer.Value = projectPicker.SelectedServer.Name;
                    // Saving persists both properties, so InitSelectedProject restores this
                    // project the next time the message is opened.
                    item.Save();
                }
            }
        }

        private void btnAttachWI_Click(object sender, RibbonControlEventArgs e)
        {
            MailItem item = (MailItem)((Inspector)Context).CurrentItem;
            using (SelectWorkItemForm selectForm = new SelectWorkItemForm(m_WorkItemStore, m_projectName,item.Subject))
            {
                if (selectForm.ShowDialog() == DialogResult.OK)
                {
                    // The message is written to the roaming application data folder under the name
                    // and format chosen in the dialog, then that file is attached to the chosen
                    // work item.
                    string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
                    string filename = selectForm.FileName;
                    OlSaveAsType format = selectForm.FileFormat;
                    string fullpath = folder + "\\" + filename;
                    item.SaveAs(fullpath, format);

                    // The attachment is built from the saved file path with a null comment; it is
                    // stored only when the work item is saved on the next line.
                    selectForm.SelectedWorkItem.Attachments.Add(new Microsoft.TeamFoundation.WorkItemTracking.Client.Attachment(fullpath, null));
                    selectForm.SelectedWorkItem.Save();
                }
            }
        }
        private void btnSendAttachments_Click(object sender, RibbonControlEventArgs e)
        {
            // The current item is taken through Ribbon.Context here instead of Context, and the
            // form is disposed once the modal dialog closes.
            using (UploadAttachmentsForm uploadForm = new UploadAttachmentsForm(m_WorkItemStore, m_projectName, (MailItem)((Inspector)Ribbon.Context).CurrentItem))
                uploadForm.ShowDialog();
        }

        private void btnCreateWI_Click(object sender, RibbonControlEventArgs e)
        {
            // Opens the viewer with the shared store and project name; ShowDialog blocks until the
            // form closes.
            using (WIViewerForm viewForm = new WIViewerForm(m_WorkItemStore, m_projectName))
                viewForm.ShowDialog();
        }
    }
}
