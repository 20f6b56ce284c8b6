/*
 * Records which Outlook folder, by entry and store IDs, belongs to which team server and project,
 * along with its build synchronization action. Assigning the action through the property also
 * points that action's ParentLink back here, so no separate call is needed.
 */
using System.Xml.Serialization;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Outlook.WorkItems.Extension.Managers.TeamBuildManager
{
    /// <summary>
    /// A class that links an MAPIFolder (Calendar) in an Outlook folder to a
    /// TeamFoundationServer build
    /// </summary>
    
    public class BuildCalendarLink
    {
        public string FolderEntryID { get; set; }

        public string FolderStoreID { get; set; }

        public string TeamServerName { get; set; }
        public string TeamServerUri { get; set; }
        public string TeamProjectName { get; set; }

        public SynchronizeBuildAction SynchronizeBuildAction
        {
            get
            {
                return synchronizeBuildAction;
            }
            set
            {
                synchronizeBuildAction = value;
                // Assigning null clears the action but leaves the previous action's ParentLink as
                // it was.
                if (synchronizeBuildAction != null)
                    synchronizeBuildAction.ParentLink = this;
            }
        }
        private SynchronizeBuildAction synchronizeBuildAction;
    }
}
