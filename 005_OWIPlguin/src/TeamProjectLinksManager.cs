using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.IO;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin
{
	/// <summary>
	/// Class to manage link between folder and team project
	/// </summary>
	internal static class TeamProjectLinksManager
	{
		/// <summary>
		/// Contains the path of the folder links file
		/// </summary>
		static string filePath;
		/// <summary>
		/// Internal link bank between folder and team project
		/// </summary>
		static Dictionary<string, TeamProjectLink> teamProjectLinks;

		/// <summary>
		/// Bank of WorkItemStore for folders
		/// </summary>
		static Dictionary<string, WorkItemStore> workItemsStores;

		/// <summary>
		/// Static Constructor. Used to load existing links at Outlook launch
		/// </summary>
		static TeamProjectLinksManager()
		{
			filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OWIPlugin\FolderLinks.owi" ;
			teamProjectLinks = new Dictionary<string, TeamProjectLink>();
			workItemsStores = new Dictionary<string, WorkItemStore>();

			if (File.Exists(filePath))
			{
				// Loaded through a file URI built from the path; the same form is used wherever
				// the file is read again.
				XDocument doc = XDocument.Load(@"file:///" + filePath);
				TeamProjectLink teamLink;
				foreach (XElement folderLink in doc.Root.Elements("FolderLink"))
				{
					teamLink = new TeamProjectLink();
					teamLink.FolderEntryID = folderLink.Attribute("entryId").Value;
					teamLink.FolderStoreID = folderLink.Attribute("storeId").Value;
					teamLink.TeamProjectName = folderLink.Element("LinkTFS").Attribute("teamProject").Value;
					teamLink.TeamServerName = folderLink.Element("LinkTFS").Attribute("teamServer").Value;

					// Add throws on a repeated entryId, so a file with two FolderLink elements for
					// one folder stops the static constructor and the whole type becomes unusable.
					teamProjectLinks.Add(teamLink.FolderEntryID, teamLink);
				}
			}
		}

		/// <summary>
		/// Add or Overwrite TeamProjectLink to link between a folder and a team project
		/// </summary>
		/// <param name="entryId">Outlook identifier for folder</param>
		/// <param name="storeId">Outlook identifier for folder store</param>
		/// <param name="teamServer">Team Server that contains the team project</param>
		/// <param name="teamProject">Team Project</param>
		internal static void AddTeamProjectLink(string entryId, string storeId, string teamServer, string teamProject)
		{
			string fileFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OWIPlugin";
			if (!Directory.Exists(fileFolder))
			{
				Directory.CreateDirectory(fileFolder);
			}
			
			TeamProjectLink link = null;
			if (ContainsTeamProjectLink(entryId))
				link = GetTeamProjectLink(entryId);
			else
				link = new TeamProjectLink();
				
			link.FolderEntryID = entryId;
			link.FolderStoreID = storeId;
			link.TeamProjectName = teamProject;
			link.TeamServerName = teamServer;

			// The indexer replaces any existing entry, so relinking a folder never throws, unlike
			// the load at startup.
			teamProjectLinks[link.FolderEntryID] = link;
			// The folder's cached store may be for another server; the next use opens the linked one.
			workItemsStores.Remove(entryId);

			XDocument doc = null;
			
			if (File.Exists(filePath))
			{
				doc = XDocument.Load(@"file:///" + filePath);
				// The old element is removed before the new one is appended, keeping at most one
				// FolderLink per entryId in the file.
				XElement existing = doc.Root.Elements("FolderLink").Where(elt => (string)elt.Attribute("entryId") == entryId).FirstOrDefault();
				if (existing != null)
					existing.Remove();
			}
			else
			{
				doc = new XDocument(new XElement("FolderLinks"));
			}

			doc.Root.Add(new XElement("FolderLink", new XAttribute("entryId", entryId), new XAttribute("storeId", storeId), new XElement("LinkTFS", new XAttribute("teamServer", teamServer), new XAttribute("teamProject", teamProject))));

			// The whole document is rewritten on each change, so the file always mirrors the
			// in-memory links after a successful save.
			doc.Save(filePath);
		}

		/// <summary>
		/// Determine if there is a Link for this folder
		/// </summary>
		/// <param name="entryId">Outlook Identifier for folder</param>
		/// <returns></returns>
		internal static bool ContainsTeamProjectLink(string entryId)
		{
			return teamProjectLinks.ContainsKey(entryId);
		}

		/// <summary>
		/// Get link for folder
		/// </summary>
		/// <param name="entryId">Outlook Identifier for folder</param>
		/// <returns></returns>
		internal static TeamProjectLink GetTeamProjectLink(string entryId)
		{
			if(!ContainsTeamProjectLink(entryId))
				throw new ApplicationException("No Team Project Link exist for this MAPIFolder");
			return teamProjectLinks[entryId];
		}

		/// <summary>
		/// Get all Registered links
		/// </summary>
		/// <returns></returns>
		internal static List<TeamProjectLink> GetAllTeamProjectLink()
		{
			return teamProjectLinks.Values.ToList<TeamProjectLink>();
		}

		/// <summary>
		/// Get WorkItemStore for folder
		/// </summary>
		/// <param name="entryId">Outlook Identifier for folder</param>
		/// <returns></returns>
		internal static WorkItemStore GetWorkItemStore(string entryId)
		{
			if(!ContainsTeamProjectLink(entryId))
				throw new ApplicationException("No Team Project Link exist for this MAPIFolder");
			
			TeamProjectLink link = teamProjectLinks[entryId];
			
			// One store is cached per folder and reused until the folder is linked again.
			if(!workItemsStores.ContainsKey(entryId))
				workItemsStores.Add(entryId, new WorkItemStore(link.TeamServerName));
			
			return workItemsStores[entryId] ;
		}

			/// <summary>
		/// Create a workItem based on a mail item
		/// </summary>
		/// <param name="link">Link identifying the team project and team server</param>
		/// <param name="mail">Mail Item used for work item creation</param>
		internal static void CreateWorkItem( TeamProjectLink link,  Microsoft.Office.Interop.Outlook.MailItem mail)
		{
			WorkItemStore workItemStore = GetWorkItemStore(link.FolderEntryID);
			// Always creates a "Task"; the indexers throw if the project or that type is missing
			// on the server.
			WorkItem item = new WorkItem(workItemStore.Projects[link.TeamProjectName].WorkItemTypes["Task"]);
			
			item.Title = mail.Subject;
			item.Description = mail.Body;
			item.Save();
		}

		/// <summary>
		/// Remove project link
		/// </summary>
		/// <param name="entryId">Folder ID</param>
		internal static void RemoveProjectLink(String entryId)
		{
			if (!ContainsTeamProjectLink(entryId)) return;
			
			// The link is dropped from memory before the file is touched, so a failed save still
			// leaves it unlinked for this session.
			teamProjectLinks.Remove(entryId);
			if (File.Exists(filePath))
			{
				XDocument doc = XDocument.Load(@"file:///" + filePath);
				// Unlike the add path, this reads entryId with Value, so any child without that
				// attribute throws.
				XElement toDelete = doc.Root.Elements().Where(elt => elt.Attribute("entryId").Value == entryId).FirstOrDefault();
				if(toDelete != null)
				  toDelete.Remove();
				
				doc.Save(filePath);
			}
		}
	}
}
