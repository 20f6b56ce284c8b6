/*
 * Plain data holder that ties an Outlook folder, identified by its entry and store IDs, to a team
 * server and project, along with the create-work-item and upload-attachments actions set for that
 * folder.
 */
namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    public class TeamProjectLink
    {
        #region Properties

        public string FolderEntryID { get; set; }

        public string FolderStoreID { get; set; }

        public string TeamServerName { get; set; }

        public string TeamProjectName { get; set; }

        public string TeamServerUri { get; set; }

        public CreateWIAction CreateWIAction { get; set; }

        public UploadAttachmentsAction UploadAttachmentsAction { get; set; }

        #endregion
    }
}
