/*
 * Keeps one process-wide list of favorite team projects in memory and mirrors it in an XML file
 * under the user's roaming application data. The static constructor loads that file once. It fills
 * in any missing server URI by asking the server, and rewrites the file if at least one lookup
 * succeeded. AddFavoriteProject and RemoveFavoriteProject edit the file in place and update the
 * list alongside it. DefineAsDefault and the URI backfill instead rebuild the whole file from the
 * list through SaveFavorites. GetFavoritesProjects hands out the live list, so edits made to it
 * reach disk only at the next full rebuild.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Microsoft.TeamFoundation.Client;

namespace Outlook.WorkItems.Extension.Managers
{
    public class FavoritesTeamProjectManager
    {
        #region Fields

        /// <summary>
        /// Full path of the favorites file; for example, with application data at
        /// C:\Users\name\AppData\Roaming it is
        /// C:\Users\name\AppData\Roaming\OWIPlugin\FavoritesTeamProject.owi.
        /// </summary>
        private static string filePath;
        /// <summary>
        /// In-memory favorites, in file order followed by later additions; every public method
        /// reads or changes this same list.
        /// </summary>
        private static List<FavoriteTeamProject> favorites;

        #endregion

        #region Init

        /// <summary>
        /// Runs once, before the first use of the class; if it throws, every later use of the class
        /// throws TypeInitializationException.
        /// </summary>
        static FavoritesTeamProjectManager()
        {
            filePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin\\FavoritesTeamProject.owi";
            favorites = new List<FavoriteTeamProject>();
            if (File.Exists(filePath))
            {
                XDocument doc = XDocument.Load("file:///" + filePath);
                bool save = false;
                // Every attribute except teamServerUri must be present on each element, since
                // reading Value on a missing attribute throws NullReferenceException and aborts
                // the whole load.
                foreach (XElement elt in doc.Root.Elements("FavoriteProject"))
                {
                    // Convert.ToBoolean accepts "true" and "false" in any case, which covers the
                    // lowercase values that SaveFavorites writes for isDefault.
                    var ftp = new FavoriteTeamProject()
                    {
                        TeamServerName = elt.Attribute("teamServerName").Value,
                        TeamProjectName = elt.Attribute("teamProjectName").Value,
                        IsDefault = Convert.ToBoolean(elt.Attribute("isDefault").Value),
                        RServerAlternativeAddress = elt.Attribute("rServerAlternativeAddress").Value,
                        RServiceAlternativeAddress = elt.Attribute("rServiceAlternativeAddress").Value,
                        WssAlternativeAddress = elt.Attribute("wssAlternativeAddress").Value
                    };
                    var attributes = elt.Attributes("teamServerUri");
                    // Entries written before teamServerUri was stored, or saved with an empty one
                    // after a failed lookup, get the URI looked up from the server; if that fails
                    // the URI stays empty and the entry is still kept.
                    if (attributes != null && attributes.Count() == 1 && attributes.First().Value != "")
                        ftp.TeamServerUri = attributes.ToList()[0].Value;
                    else
                    {
                        // Connecting to the server may fail or be slow; any exception is
                        // swallowed, and save is only set when a URI was actually obtained.
                        try
                        {
                            WorkItemStore wis = new WorkItemStore(ftp.TeamServerName);
                            ftp.TeamServerUri = wis.TeamProjectCollection.Uri.ToString();
                            save = true;                            
                        }
                        catch
                        {
                        }
                    }
                    favorites.Add(ftp);
                }
                // Persisting the backfilled URIs once, after the loop, means those servers are not
                // contacted again on the next start.
                if (save)
                    SaveFavorites();
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the first entry marked default, or null when none is; a hand-edited file could
        /// mark several, and then only the earliest counts.
        /// </summary>
        public static FavoriteTeamProject GetDefaultTeamProject()
        {
            return favorites.Where(ftp => ftp.IsDefault).FirstOrDefault();
        }

        /// <summary>
        /// Clears the flag on every list entry so that at most one stays default. The given object
        /// must be an item of the list for its new flag to be saved, because SaveFavorites writes
        /// only list items.
        /// </summary>
        public static void DefineAsDefault(FavoriteTeamProject ftp)
        {
            foreach (FavoriteTeamProject ftp1 in favorites)
            {
                ftp1.IsDefault = false;
            }
            ftp.IsDefault = true;
            SaveFavorites();
        }

        /// <summary>
        /// Rebuilds the file from the list. An existing file keeps its root element name but loses
        /// all children and root attributes; otherwise a new FavoritesProjects root is created.
        /// </summary>
        private static void SaveFavorites()
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            XDocument doc = null;
            if (File.Exists(filePath))
            {
                doc = XDocument.Load("file:///" + filePath);
                doc.Root.RemoveAll();
            }
            else
            {
                doc = new XDocument(new XElement("FavoritesProjects"));
            }
            foreach (FavoriteTeamProject ftp in favorites)
            {
                // XAttribute rejects null values, so every string property of every favorite must
                // be non-null or the save throws before anything is written.
                doc.Root.Add(new XElement("FavoriteProject",
                                new XAttribute("teamServerName", ftp.TeamServerName),
                                new XAttribute("teamServerUri", ftp.TeamServerUri),
                                new XAttribute("teamProjectName", ftp.TeamProjectName),
                                new XAttribute("wssAlternativeAddress", ftp.WssAlternativeAddress),
                                new XAttribute("rServerAlternativeAddress", ftp.RServerAlternativeAddress),
                                new XAttribute("rServiceAlternativeAddress", ftp.RServiceAlternativeAddress),
                                new XAttribute("isDefault", ftp.IsDefault)));
            }
            doc.Save(filePath);
        }

        /// <summary>
        /// Returns the shared list itself, not a copy.
        /// </summary>
        public static List<FavoriteTeamProject> GetFavoritesProjects()
        {
            return favorites;
        }

        /// <summary>
        /// Appends one element to the file without touching the others, and only then adds to the
        /// list, so a failed save leaves the list unchanged. No duplicate check is made, so adding
        /// an existing server and project pair creates a second entry.
        /// </summary>
        public static void AddFavoriteProject(FavoriteTeamProject ftp)
        {
            string folder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin";
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }

            XDocument doc = null;
            if (File.Exists(filePath))
            {
                doc = XDocument.Load("file:///" + filePath);
            }
            else
            {
                doc = new XDocument(new XElement("FavoritesProjects"));
            }
            doc.Root.Add(new XElement("FavoriteProject",
                            new XAttribute("teamServerName", ftp.TeamServerName),
                            new XAttribute("teamServerUri", ftp.TeamServerUri),
                            new XAttribute("teamProjectName", ftp.TeamProjectName),
                            new XAttribute("wssAlternativeAddress", ftp.WssAlternativeAddress),
                            new XAttribute("rServerAlternativeAddress", ftp.RServerAlternativeAddress),
                            new XAttribute("rServiceAlternativeAddress", ftp.RServiceAlternativeAddress),
                            new XAttribute("isDefault", ftp.IsDefault)));
            doc.Save(filePath);
            favorites.Add(ftp);
        }

        /// <summary>
        /// When the file is missing or no element matches, neither the file nor the list changes.
        /// </summary>
        public static void RemoveFavoriteProject(FavoriteTeamProject ftp)
        {
            XDocument doc = null;
            if (File.Exists(filePath))
            {
                doc = XDocument.Load("file:///" + filePath);
                // Matches on server name plus project name only and removes just the first match;
                // the list entry itself is removed through List.Remove, which uses the object's
                // equality.
                var elt = doc.Root.Elements("FavoriteProject").Where(elt1 => elt1.Attribute("teamServerName").Value == ftp.TeamServerName && elt1.Attribute("teamProjectName").Value == ftp.TeamProjectName).FirstOrDefault();
                if (elt != null)
                {
                    elt.Remove();
                    favorites.Remove(ftp);
                    doc.Save(filePath);
                }
            }
        }

        #endregion
    }
}
