using System;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin
{
	/// <summary>
	/// Internal Class used for link between a folder and a team project
	/// </summary>
	internal class TeamProjectLink
	{
		/// <summary>
		/// Identifier of the Outlook Folder
		/// </summary>
		public String FolderEntryID { get; set; }

		/// <summary>
		/// Identifier of the Outlook Folder Store
		/// </summary>
		public String FolderStoreID { get; set; }

		/// <summary>
		/// Team Server Name
		/// </summary>
		public String TeamServerName { get; set; }
		
		/// <summary>
		/// Name of the Team Project
		/// </summary>
		public String TeamProjectName { get; set; }
	}
}
