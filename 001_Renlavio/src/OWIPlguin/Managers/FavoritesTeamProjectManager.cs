using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace OWIPlguin.Managers
{
  class FavoritesTeamProjectManager
  {
    private static string appDataFolder;
    private static List<FavoriteTeamProject> favorites;

    static FavoritesTeamProjectManager()
    {
      // This holds the full path to the favourites file, not a folder.
      appDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin\\FavoritesTeamProject.owi";
      favorites = new List<FavoriteTeamProject>();

      if (File.Exists(appDataFolder))
      {
        XDocument doc = XDocument.Load("file:///" + appDataFolder);
        foreach (XElement elt in doc.Root.Elements("FavoriteProject"))
        {
          FavoriteTeamProject ftp = new FavoriteTeamProject();
          ftp.TeamServerName = elt.Attribute("teamServerName").Value;
          ftp.TeamProjectName = elt.Attribute("teamProjectName").Value;
          // A missing attribute throws here, and because this runs in the static constructor,
          // every later use of the class fails as well.
          ftp.IsDefault = Convert.ToBoolean(elt.Attribute("isDefault").Value);
          ftp.RServerAlternativeAddress = elt.Attribute("rServerAlternativeAddress").Value;
          ftp.RServiceAlternativeAddress = elt.Attribute("rServiceAlternativeAddress").Value;
          ftp.WssAlternativeAddress = elt.Attribute("wssAlternativeAddress").Value;
          favorites.Add(ftp);
        }
      }
    }
  
    public static FavoriteTeamProject GetDefaultTeamProject()
    {
      // Returns null when no favourite is marked as default.
      return favorites.Where((FavoriteTeamProject ftp) => ftp.IsDefault).FirstOrDefault();
    }

    public static void DefineAsDefault(FavoriteTeamProject ftp)
    {
      foreach (FavoriteTeamProject favFtp in favorites)
        favFtp.IsDefault = false;

      // Every flag is cleared before this one is set, so at most one listed project stays default,
      // provided ftp is an instance from the list.
      ftp.IsDefault = true;

      SaveFavorites();
    }

    private static void SaveFavorites()
    {
      string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin";
      if (!Directory.Exists(appDataPath))
        Directory.CreateDirectory(appDataPath);

      XDocument doc = null;

      if (File.Exists(appDataFolder))
      {
        doc = XDocument.Load("file:///" + appDataFolder);
        // Clearing the root and writing every entry again keeps the file an exact copy of the
        // in-memory list, including changed default flags.
        doc.Root.RemoveAll();
      }
      else
        doc = new XDocument(
          new XElement("FavoritesProjects"));

      foreach (FavoriteTeamProject ftp in favorites)
      {
        doc.Root.Add(
          new XElement("FavoriteProject",
            new XAttribute("teamServerName", ftp.TeamServerName),
            new XAttribute("teamProjectName", ftp.TeamProjectName),
            new XAttribute("wssAlternativeAddress", ftp.WssAlternativeAddress),
            new XAttribute("rServerAlternativeAddress", ftp.RServerAlternativeAddress),
            new XAttribute("rServiceAlternativeAddress", ftp.RServiceAlternativeAddress),
            new XAttribute("isDefault", ftp.IsDefault)
          )
        );
      }

      doc.Save(appDataFolder);
    }


    public static List<FavoriteTeamProject> GetFavoritesProjects()
    {
      // Returns the live list, so changes made by callers bypass the file.
      return favorites;
    }

    public static void AddFavoriteProject(FavoriteTeamProject ftp)
    {
      string appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + "\\OWIPlugin";
      if (!Directory.Exists(appDataPath))
        Directory.CreateDirectory(appDataPath);
      
      XDocument doc = null;

      if (File.Exists(appDataFolder))
        doc = XDocument.Load("file:///" + appDataFolder);
      else
        doc = new XDocument(
          new XElement("FavoritesProjects"));

      doc.Root.Add(
        new XElement("FavoriteProject",
          new XAttribute("teamServerName", ftp.TeamServerName),
          new XAttribute("teamProjectName", ftp.TeamProjectName),
          new XAttribute("wssAlternativeAddress", ftp.WssAlternativeAddress),
          new XAttribute("rServerAlternativeAddress", ftp.RServerAlternativeAddress),
          new XAttribute("rServiceAlternativeAddress", ftp.RServiceAlternativeAddress),
          new XAttribute("isDefault", ftp.IsDefault)
        )
      );

      doc.Save(appDataFolder);

      // The list is added to after the save, so if saving throws, the list keeps its old contents.
      favorites.Add(ftp);
    }

    public static void RemoveFavoriteProject(FavoriteTeamProject ftp)
    {
      XDocument doc = null;

      if (File.Exists(appDataFolder))
      {
        doc = XDocument.Load("file:///" + appDataFolder);
        // A favourite is identified by server and project name only, and only the first matching
        // element is removed.
        XElement elt = doc.Root.Elements("FavoriteProject")
          .Where(element => element.Attribute("teamServerName").Value == ftp.TeamServerName 
            && element.Attribute("teamProjectName").Value == ftp.TeamProjectName)
          .FirstOrDefault();

        if (elt != null)
        {
          elt.Remove();
          // The list changes only when the file held a matching element, so a favourite missing
          // from the file stays listed.
          favorites.Remove(ftp);

          doc.Save(appDataFolder);
        }
      }
    }
  }
}
