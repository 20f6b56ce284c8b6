/*
 * Keeps a map from Outlook folder entry ID to BuildCalendarLink, mirrored in an XML file under the
 * user's application data folder. The static constructor loads that file once, before first use,
 * rebuilding each link and its optional SynchronizeBuildAction. AddBuildLink and RemoveProjectLink
 * change the map, then reload the file, replace or drop the matching BuildLink element and save it
 * again. The lookup methods read only the in-memory map.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Outlook.WorkItems.Extension.Managers.TeamBuildManager
{
    public class TeamBuildLinksManager
    {

        #region fields

        private static String filePath;
        private static Dictionary<String, BuildCalendarLink> buildLinks;

        #endregion

        static TeamBuildLinksManager()
        {
            // Resolves to the OWIPlugin folder under the roaming application data folder, file
            // BuildLinks.owi.
            filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin\\BuildLinks.owi";

            buildLinks = new Dictionary<String, BuildCalendarLink>();

            if (System.IO.File.Exists(filePath))
            {

                // Every element below must carry all the attributes read here; a missing one
                // throws, and in a static constructor that makes the whole type unusable.
                XDocument init = System.Xml.Linq.XDocument.Load("file:///" + filePath);
                foreach (XElement elt in init.Root.Elements("BuildLink"))
                {
                    BuildCalendarLink link = new BuildCalendarLink();
                    link.FolderEntryID = elt.Attribute("entryId").Value;
                    link.FolderStoreID = elt.Attribute("storeId").Value;
                    link.TeamProjectName = elt.Element("LinkTFS").Attribute("teamProjectName").Value;
                    link.TeamServerName = elt.Element("LinkTFS").Attribute("teamServerName").Value;
                    link.TeamServerUri = elt.Element("LinkTFS").Attribute("teamServerUri").Value;

                    // The action element is optional; without it the link's SynchronizeBuildAction
                    // stays unset.
                    if (elt.Element("LinkTFS").Elements().Any(xelt => { return xelt.Name == "SynchronizeBuildAction"; }))
                    {
                        link.SynchronizeBuildAction = new Managers.TeamBuildManager.SynchronizeBuildAction();
                        link.SynchronizeBuildAction.DeserializeAction(elt.Element("LinkTFS").Element("SynchronizeBuildAction"));
                    }

                    // A repeated entryId in the file throws here, for the same reason.
                    buildLinks.Add(link.FolderEntryID, link);

                }
            }
        }

        public static void AddBuildLink(String entryId, String storeId, String teamServer, String teamServerUri, String teamProject, SynchronizeBuildAction synchronizeBuildAction)
        {
            // The folder must exist before the file is saved at the end.
            String localAppDataPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin";


            if (!System.IO.Directory.Exists(localAppDataPath))
            {
                System.IO.Directory.CreateDirectory(localAppDataPath);
            }

            BuildCalendarLink link = null;
            // An existing link is updated in place, so callers already holding it see the new
            // values.
            if (ContainsBuildCalendarLink(entryId))
                link = GetBuildLink(entryId);
            else
            {
                link = new BuildCalendarLink();
                link.FolderEntryID = entryId;
                buildLinks.Add(link.FolderEntryID, link);
            }

            link.FolderStoreID = storeId;
            link.TeamProjectName = teamProject;
            link.TeamServerName = teamServer;
            link.TeamServerUri = teamServerUri;
            link.SynchronizeBuildAction = synchronizeBuildAction;

            //Save ...
            XDocument doc = null;

            // Removes the old element for this folder so the file keeps at most one per entryId;
            // an element without an entryId attribute would throw.
            if (System.IO.File.Exists(filePath))
            {
                doc = XDocument.Load("file:///" + filePath);
                XElement elt = doc.Root.Elements().Where(xelt => { return xelt.Attribute("entryId").Value == entryId; }).FirstOrDefault();
                if (elt != null)
                {
                    elt.Remove();
                }
            }
            else
            {
                doc = new XDocument(new XElement("BuildLinks"));
            }

            // Always rebuilt from the arguments, in the layout the static constructor reads.
            XElement projectElt = (new XElement("BuildLink", new XAttribute("entryId", entryId),
                new XAttribute("storeId", storeId),
                new XElement("LinkTFS", new XAttribute("teamServerName", teamServer), new XAttribute("teamProjectName", teamProject) , new XAttribute("teamServerUri", teamServerUri))));

            // A null action writes no element, so after a reload the link has no action.
            if (synchronizeBuildAction != null)
            {
                projectElt.Element("LinkTFS").Add(synchronizeBuildAction.SerializeAction());
            }


            doc.Root.Add(projectElt);

            // Saves to the plain path, while reads above use a file URI built from the same path.
            doc.Save(filePath);
        }

        public static Boolean ContainsBuildCalendarLink(String entryId)
        {
            return buildLinks.ContainsKey(entryId);
        }

        /// <summary>
        /// Throws ApplicationException for an unknown folder; call ContainsBuildCalendarLink first
        /// to avoid it.
        /// </summary>
        public static BuildCalendarLink GetBuildLink(String entryId)
        {
            if (!ContainsBuildCalendarLink(entryId))
                throw new ApplicationException("No Build Calendar Link exist for this MAPIFolder");

            return buildLinks[entryId];
        }

        public static List<BuildCalendarLink> GetAllBuildCalendarLink()
        {
            // Returns a new list, so changes to it do not affect the stored links.
            return buildLinks.Values.ToList();
        }

        public static void RemoveProjectLink(String entryId)
        {
            // An unknown entryId changes nothing; the file is rewritten only when it already
            // exists.
            if (!ContainsBuildCalendarLink(entryId))
                return;

            buildLinks.Remove(entryId);

            if (System.IO.File.Exists(filePath))
            {
                XDocument doc = XDocument.Load("file:///" + filePath);
                XElement elt = doc.Root.Elements().Where(elt1 => elt1.Attribute("entryId").Value == entryId).FirstOrDefault();
                if (elt != null)
                    elt.Remove();

                doc.Save(filePath);
            }
        }
    }
}
