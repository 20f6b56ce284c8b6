using System;
using System.Collections.Generic;
using System.Linq;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Xml.Linq;
using System.IO;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Client;

namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    /// <summary>
    /// The TeamProjectLinksManager manages the links between folders and team projects.
    /// It is used to save and restore the informations in xml 
    /// </summary>
    public static class TeamProjectLinksManager
    {
        /// <summary>
        /// Contains the path of the folder links file
        /// </summary>
        private static string filePath;

        /// <summary>
        /// Contains the all teamProject.
        /// </summary>
        private static Dictionary<string, TeamProjectLink> teamProjectLinks;

        /// <summary>
        /// Contains the WorkItemStore
        /// </summary>
        private static Dictionary<string, WorkItemStore> workItemsStores;

        /// <summary>
        /// The constructor is used to initialize the variables with datas of the file FolderLinks.owi.
        /// </summary>
        static TeamProjectLinksManager()
        {
            filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OWIPlugin\FolderLinks.owi";

            teamProjectLinks = new Dictionary<string, TeamProjectLink>();
            workItemsStores = new Dictionary<string, WorkItemStore>();

            if (File.Exists(filePath))
            {
                // A missing FolderLink attribute or LinkTFS element throws a
                // NullReferenceException while reading, which also fails type initialization.
                XDocument xTeamProjectLinks = XDocument.Load("file:///" + filePath);

                TeamProjectLink teamProjectLink;

                foreach (XElement xelt in xTeamProjectLinks.Root.Elements("FolderLink"))
                {
                    teamProjectLink = new TeamProjectLink()
                        {
                            FolderEntryID = xelt.Attribute("entryId").Value,
                            FolderStoreID = xelt.Attribute("storeId").Value,
                            TeamProjectName = xelt.Element("LinkTFS").Attribute("teamProject").Value,
                            TeamServerName = xelt.Element("LinkTFS").Attribute("teamServer").Value
                        };
                    // A link saved without its server URI is reached through the server name.
                    XAttribute xuri = xelt.Element("LinkTFS").Attribute("teamServerUri");
                    teamProjectLink.TeamServerUri = xuri != null ? xuri.Value : TfsTeamProjectCollection.GetFullyQualifiedUriForName(teamProjectLink.TeamServerName).ToString();

                    // A link element without a CreateWIAction child leaves CreateWIAction null,
                    // which AddTeamProjectLink also treats as "no action" when writing.
                    if(xelt.Element("LinkTFS").Elements().Any(xelt2 => xelt2.Name == "CreateWIAction"))
                    {
                        teamProjectLink.CreateWIAction = new CreateWIAction();
                        teamProjectLink.CreateWIAction.DeserializeAction(xelt.Element("LinkTFS").Element("CreateWIAction"));
                    }

                    if (xelt.Element("LinkTFS").Element("UploadAttachmentsAction") != null)
                    {
                        teamProjectLink.UploadAttachmentsAction = new UploadAttachmentsAction();
                        teamProjectLink.UploadAttachmentsAction.DeserializeAction(xelt.Element("LinkTFS").Element("UploadAttachmentsAction"));
                    }

                    // Add throws on a duplicate entryId, so a file holding two FolderLink elements
                    // for the same folder stops the static constructor and leaves the whole class
                    // unusable.
                    teamProjectLinks.Add(teamProjectLink.FolderEntryID, teamProjectLink);
                }
            }
        }

        /// <summary>
        /// This method is used to add a new TeamProjectLink to the file and to the instance variable.
        /// </summary>
        /// <param name="entryId">The entryId of the folder</param>
        /// <param name="storeId">The storeId of the folder</param>
        /// <param name="teamServer">The name of the teamServer</param>
        /// <param name="teamProject">The name of the teamProject</param>
        /// <param name="action">The action used to create work items</param>
        public static void AddTeamProjectLink(string entryId, string storeId, string teamServer, string teamProject, CreateWIAction action)
        {
            AddTeamProjectLink(entryId, storeId, teamServer, TfsTeamProjectCollection.GetFullyQualifiedUriForName(teamServer).ToString(), teamProject, action, null);
        }

        /// <summary>
        /// Adds or replaces the link of a folder, with the server URI and the upload action.
        /// </summary>
        public static void AddTeamProjectLink(string entryId, string storeId, string teamServer, string teamServerUri, string teamProject, CreateWIAction action, UploadAttachmentsAction uploadAction)
        {
            // The directory has to exist before Save at the end of this method, otherwise writing
            // a first link fails.
            string appDataDirectory = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + @"\OWIPlugin";
            if(!Directory.Exists(appDataDirectory))
            {
                Directory.CreateDirectory(appDataDirectory);
            }

            TeamProjectLink teamProjectLink = null;

            // An existing link is updated in place, so callers holding the same TeamProjectLink
            // object see the new values.
            if (ContainsTeamProjectLink(entryId))
                teamProjectLink = GetTeamProjectLink(entryId);
            else
            {
                teamProjectLink = new TeamProjectLink() { FolderEntryID = entryId };
                teamProjectLinks.Add(teamProjectLink.FolderEntryID, teamProjectLink);
            }

            teamProjectLink.FolderStoreID = storeId;
            teamProjectLink.TeamProjectName = teamProject;
            teamProjectLink.TeamServerName = teamServer;
            teamProjectLink.TeamServerUri = teamServerUri;
            teamProjectLink.UploadAttachmentsAction = uploadAction;
            // A null action clears any action saved earlier, since the XML element is rebuilt
            // without it.
            teamProjectLink.CreateWIAction = action;

            XDocument xTeamProjectLinks = null;

            // The file is reloaded from disk, not rebuilt from the dictionary, so elements are
            // only replaced one by one and the rest of the file stays as read.
            if (File.Exists(filePath))
            {
                xTeamProjectLinks = XDocument.Load("file:///" + filePath);

                // Every child of the root must carry an entryId attribute; one without it makes
                // this lookup throw.
                var xelt = xTeamProjectLinks.Root.Elements().Where(xelt2 => xelt2.Attribute("entryId").Value == entryId).FirstOrDefault();

                if (xelt != null)
                {
                    // The old element is removed before the new one is appended, so the file keeps
                    // at most one element for this entryId.
                    xelt.Remove();
                }
            }
            else
            {
                xTeamProjectLinks = new XDocument(new XElement("FolderLinks"));
            }

            XElement xFolderLink =
                new XElement("FolderLink",
                    new XAttribute("entryId", entryId),
                    new XAttribute("storeId", storeId),
                    new XElement("LinkTFS",
                        new XAttribute("teamServer", teamServer),
                        new XAttribute("teamServerUri", teamServerUri),
                        new XAttribute("teamProject", teamProject)));

            if(action != null)
            {
                xFolderLink.Element("LinkTFS").Add(action.SerializeAction());
            }

            if (uploadAction != null)
            {
                xFolderLink.Element("LinkTFS").Add(uploadAction.SerializeAction());
            }

            // The updated link is appended last, so its position in the file changes on every
            // save.
            xTeamProjectLinks.Root.Add(xFolderLink);

            xTeamProjectLinks.Save(filePath);
        }

        /// <summary>
        /// This function is used to know if a entryId has a Link to TeamProject.
        /// </summary>
        /// <param name="entryId">The entryId of the Outlook Item</param>
        /// <returns>A value indicating where the entryID has already a link.</returns>
        public static bool ContainsTeamProjectLink(string entryId)
        {
            return teamProjectLinks.ContainsKey(entryId);
        }

        /// <summary>
        /// This function is used to get the teamProject linked to the specified entryId.
        /// </summary>
        /// <param name="entryId">The EntryId of the Outlook Item</param>
        /// <returns>The teamProject.</returns>
        public static TeamProjectLink GetTeamProjectLink(string entryId)
        {
            if (!ContainsTeamProjectLink(entryId))
                throw new ApplicationException("No Team Project Link exist for this MAPIFolder");
            return teamProjectLinks[entryId];
        }

        /// <summary>
        /// This function is used to get all the teamProject.
        /// </summary>
        /// <returns>The list of the teamProject.</returns>
        public static List<TeamProjectLink> GetAllTeamProjectLink()
        {
            return teamProjectLinks.Values.ToList();
        }

        /// <summary>
        /// This function is used to get the WorkItemStore.
        /// </summary>
        /// <param name="teamServerName">The name or the URI of the teamServer</param>
        /// <returns>The WorkItemStore.</returns>
        public static WorkItemStore GetWorkItemStore(string teamServerName)
        {
            // Stores are cached per server name for the lifetime of the add-in and never evicted;
            // the name is matched exactly, so different spellings of one server create separate
            // connections.
            if (!workItemsStores.ContainsKey(teamServerName))
                workItemsStores.Add(teamServerName, new WorkItemStore(teamServerName));

            return workItemsStores[teamServerName];
        }

        /// <summary>
        /// This method is used to remove a TeamProjectLink from the file and to the instance variable.
        /// </summary>
        /// <param name="entryId">The entryId of the folder whose link is removed</param>
        public static void RemoveProjectLink(string entryId)
        {
            // Only links known in memory are removed from the file; an entryId absent from the
            // dictionary is left untouched on disk.
            if (!ContainsTeamProjectLink(entryId))
                return;

            // The dictionary entry goes first; if loading or saving the file then fails, the link
            // is gone in memory but comes back on the next start.
            teamProjectLinks.Remove(entryId);

            if (File.Exists(filePath))
            {
                XDocument xTeamProjectLinks = XDocument.Load("file:///" + filePath);

                var elt = xTeamProjectLinks.Root.Elements().Where(elt2 => elt2.Attribute("entryId").Value == entryId).FirstOrDefault();

                if (elt != null)
                    elt.Remove();

                xTeamProjectLinks.Save(filePath);
            }
        }
    }
}
