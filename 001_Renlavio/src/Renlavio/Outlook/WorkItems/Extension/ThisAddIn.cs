/*
 * Outlook add-in logic that adds a "Team" menu with two dialog buttons, offers a "Link to Team
 * Project..." entry on folder context menus, and reacts to mail arriving in linked folders. When a
 * mail item lands in a folder with a team project link, that link's create-work-item and
 * upload-attachments actions run on it. The foldersItems list holds every Items object whose
 * ItemAdd event is subscribed. InitFoldersEvent clears and rebuilds these subscriptions at startup
 * and after each new link, and shutdown releases them. InternalStartup wires the Startup and
 * Shutdown handlers before OnStartup runs.
 */
using Outlook.WorkItems.Extension.Managers.TeamBuildManager;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;

namespace Renlavio.Outlook.WorkItems.Extension
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Windows.Forms;
    using OWIPlguin.Forms;
    using OWIPlguin.Managers;
    using Microsoft.Office.Interop.Outlook;
    using Exception = System.Exception;
    using Outlook = Microsoft.Office.Interop.Outlook;
    using Office = Microsoft.Office.Core;

    public partial class ThisAddIn
    {
        /// <summary>
        /// The Items objects are kept here so the same instances can be unsubscribed in
        /// ReleaseFoldersEvent.
        /// </summary>
        private List<Items> foldersItems = new List<Items>();
        private Outlook.Explorer m_explorer;
        private Office.CommandBarButton manageTPMenuItem;
        private Office.CommandBarButton aboutItem;
        private Office.CommandBarPopup _topMenu;
        private Office.CommandBarButton createLinkTP;
        /// <summary>
        /// Rebuilt by each InitFoldersEvent call, in step with foldersItems.
        /// </summary>
        private List<MAPIFolder> folders;
        
        private void createLinkTP_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // The Tag holds the FolderPath stored when the context menu was built, and it is
            // resolved back to a folder by name.
            MAPIFolder folder = this.GetFolderFromPath(Ctrl.Tag.ToString());
            using (global::Outlook.WorkItems.Extension.Addin.Forms.FolderLinkTeamProjectForm frm = new global::Outlook.WorkItems.Extension.Addin.Forms.FolderLinkTeamProjectForm(folder))
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // Subscriptions are rebuilt so the newly linked folder starts raising ItemAdd.
                    this.InitFoldersEvent();
                }
            }
        }

        private void manageTPMenuItem_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            try
            {
                using (FavoritesTeamProjectForm frm = new FavoritesTeamProjectForm())
                {
                    frm.ShowDialog();
                }
            }
            catch (Exception exp)
            {
                // Failures from the favorites dialog are shown to the user instead of propagating
                // into the Outlook click event.
                using (ErrorForm frm = new ErrorForm(exp))
                {
                    frm.ShowDialog();
                }
            }
        }

        private void aboutItem_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            using (AboutForm frm = new AboutForm())
            {
                frm.ShowDialog();
            }
        }

        #region Explorer Events

        private void Items_ItemAdd(object Item)
        {
            Trace.WriteLine(string.Format("Drag'n drop item"));
            try
            {
                if (Item is MailItem)
                {
                    MailItem m = (MailItem)Item;
                    // The mail's parent is the folder it arrived in, and that folder's EntryID is
                    // the key for the link lookup.
                    MAPIFolder folder = (MAPIFolder)m.Parent;
                    if (TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
                    {
                        TeamProjectLink item = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);
                        // Both actions are optional and run independently, with work item creation
                        // first and the attachment upload second.
                        if (item.CreateWIAction != null)
                        {
                            item.CreateWIAction.DoAction(m);
                        }
                        if (item.UploadAttachmentsAction != null)
                        {
                            item.UploadAttachmentsAction.DoAction(m);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // The failure is traced and then shown in a dialog, and the item stays in the
                // folder.
                Trace.WriteLine(string.Format("Exception in  : {0} - Message : {1}", "Items_ItemAdd", exp.Message));
                using (ErrorForm frm = new ErrorForm(exp))
                {
                    frm.ShowDialog();
                }
            }
        }

        #endregion

        #region private functions
        /// <summary>
        /// Subscribes to the arrival of items in every folder linked to a team project, after
        /// dropping the earlier subscriptions.
        /// </summary>
        private void InitFoldersEvent()
        {
            // Old handlers are detached first so each linked folder keeps only the subscription
            // made below.
            ReleaseFoldersEvent();
            folders = new List<MAPIFolder>();
            foreach (TeamProjectLink link in TeamProjectLinksManager.GetAllTeamProjectLink())
            {
                // The folder is located by the entry and store IDs saved in the link.
                MAPIFolder folder = this.Application.Session.GetFolderFromID(link.FolderEntryID, link.FolderStoreID);
                // The Items object is kept, otherwise its event subscription would be lost.
                Items items = folder.Items;
                items.ItemAdd += new ItemsEvents_ItemAddEventHandler(Items_ItemAdd);
                folders.Add(folder);
                foldersItems.Add(items);
            }
        }

        private void ReleaseFoldersEvent()
        {
            foreach (Items items in foldersItems)
            {
                items.ItemAdd -= new ItemsEvents_ItemAddEventHandler(Items_ItemAdd);
            }
            foldersItems.Clear();
        }

        private MAPIFolder GetFolderFromPath(string path)
        {
            // For example, "\\Mailbox\Inbox\Sub" splits into ["Mailbox", "Inbox", "Sub"] because
            // RemoveEmptyEntries drops the empty leading parts. The first name selects a top-level
            // store folder, and each later name selects a child of the previous folder. An empty
            // path leaves no entries, so folderNames[0] throws.
            path = path.Replace("/", "\\");
            string[] folderNames = path.Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
            MAPIFolder folder = this.Application.Session.Folders[folderNames[0]];
            for (int i = 1; i < folderNames.Length; i++)
            {
                folder = folder.Folders[folderNames[i]];
            }
            return folder;
        }
        #endregion

        private void ThisAddIn_Startup(object sender, System.EventArgs e)
        {
            m_explorer = this.Application.ActiveExplorer();
            // The final true argument marks the menu as temporary, so it is not kept when Outlook
            // closes.
            _topMenu = (Office.CommandBarPopup)m_explorer.CommandBars.ActiveMenuBar.Controls.Add(Office.MsoControlType.msoControlPopup, missing, missing, missing, true);
            _topMenu.Caption = "Team";
            manageTPMenuItem = (Office.CommandBarButton)_topMenu.Controls.Add(Office.MsoControlType.msoControlButton, missing, missing, missing, true);
            manageTPMenuItem.Caption = "Manage Team Projects...";
            manageTPMenuItem.Click += new Office._CommandBarButtonEvents_ClickEventHandler(manageTPMenuItem_Click);
            aboutItem = (Office.CommandBarButton)_topMenu.Controls.Add(Office.MsoControlType.msoControlButton, missing, missing, missing, true);
            aboutItem.Caption = "About...";
            aboutItem.Click += new Office._CommandBarButtonEvents_ClickEventHandler(aboutItem_Click);
            // Each time a folder context menu opens, a link button is added for that folder.
            this.Application.FolderContextMenuDisplay += new ApplicationEvents_11_FolderContextMenuDisplayEventHandler(Application_FolderContextMenuDisplay);

            InitFoldersEvent();

            // Build calendars are brought up to date once, when Outlook starts.
            foreach (BuildCalendarLink link in TeamBuildLinksManager.GetAllBuildCalendarLink())
            {
                if (link.SynchronizeBuildAction != null)
                {
                    // Only links that carry a synchronize action are processed, and each one is
                    // passed its calendar folder.
                    link.SynchronizeBuildAction.DoAction(this.Application.Session.GetFolderFromID(link.FolderEntryID, link.FolderStoreID));
                }
            }
        }

        private void ThisAddIn_Shutdown(object sender, System.EventArgs e)
        {
            // Detaches every ItemAdd handler before the add-in unloads.
            ReleaseFoldersEvent();
        }

        private void Application_FolderContextMenuDisplay(Office.CommandBar CommandBar, MAPIFolder Folder)
        {
            // The field holds only the most recent button, which keeps its Click subscription
            // referenced while that menu is open.
            createLinkTP = (Office.CommandBarButton)CommandBar.Controls.Add(Office.MsoControlType.msoControlButton, missing, missing, missing, true);
            createLinkTP.Caption = "Link to Team Project...";
            createLinkTP.Tag = Folder.FolderPath;
            createLinkTP.Click += new Office._CommandBarButtonEvents_ClickEventHandler(createLinkTP_Click);
        }

        private void InternalStartup()
        {
            // Called from FinishInitialization, so the handlers are attached before OnStartup
            // runs.
            this.Startup += new System.EventHandler(this.ThisAddIn_Startup);
            this.Shutdown += new System.EventHandler(this.ThisAddIn_Shutdown);
        }

        protected override void OnStartup()
        {
            base.OnStartup();
        }
    }
}
