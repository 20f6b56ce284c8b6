namespace Renlavio.Outlook.WorkItems.Extension
{
    /// <summary>
    /// Associates an Outlook folder, identified by its entry and store IDs, with a team server and
    /// project.
    /// </summary>
    class TeamProjectLink
    {
        public string FolderEntryID { get; set; }
        public string FolderStoreID { get; set; }
        public string TeamServerName { get; set; }
        public string TeamProjectName { get; set; }
        public CreateWIAction CreateWIAction { get; set; }
    }
}
