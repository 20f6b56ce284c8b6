using System.Xml.Serialization;

namespace Outlook.WorItems.Extension.Managers.TeamCalendarManager
{
    /// <summary>
    /// A class that links an MAPIFolder (Calendar) in an Outlook folder to an
    /// TeamFoundationServer Work Item Query
    /// </summary>

    public class WorkItemCalendarLink
    {
        /// <summary>
        /// Together with FolderStoreID this identifies the calendar folder the link belongs to.
        /// </summary>
        public string FolderEntryID { get; set; }

        public string FolderStoreID { get; set; }

        public string TeamServerName { get; set; }
        public string TeamServerUri { get; set; }
        public string TeamProjectName { get; set; }

        public SynchronizeWorkItemsAction SynchronizeWorkItemsAction
        {
            get
            {
                return synchronizeWorkItemsAction;
            }
            // Sets the back-reference so the action can read TeamServerUri from this link.
            // Assigning null clears only this side of the link.
            set
            {
                synchronizeWorkItemsAction = value;
                if (synchronizeWorkItemsAction != null)
                    synchronizeWorkItemsAction.ParentLink = this;
            }
        }
        private SynchronizeWorkItemsAction synchronizeWorkItemsAction;
    }
}
