// Stands in for the report server's catalog web service proxy (ReportService2005.asmx).
// The catalog is the reports folder: sub folders are catalog folders, <name>.rdl files are reports,
// version.txt holds the server version.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace ReportService2005
{
    /// <summary>
    /// The report catalog over the folder that holds the service address.
    /// </summary>
    public class ReportingService2005 : IDisposable
    {
        /// <summary>
        /// The service address, &lt;reports&gt;/ReportService2005.asmx.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Accepted, unused.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// The server information of the last call.
        /// </summary>
        public ServerInfoHeader ServerInfoHeaderValue { get; set; }

        /// <summary>
        /// Lists the folders and reports in the catalog folder Item ("/" or "/Project"), and below it when Recursive.
        /// </summary>
        public CatalogItem[] ListChildren(string Item, bool Recursive)
        {
            string root = Path.GetDirectoryName(new Uri(Url).LocalPath);
            ServerInfoHeaderValue = new ServerInfoHeader { ReportServerVersionNumber = File.ReadAllText(Path.Combine(root, "version.txt")).Trim() };
            List<CatalogItem> items = new List<CatalogItem>();
            AddChildren(items, Path.Combine(root, Item.Trim('/')), Item.TrimEnd('/'), Recursive);
            return items.ToArray();
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private static void AddChildren(List<CatalogItem> items, string folder, string path, bool recursive)
        {
            foreach (string sub in Directory.GetDirectories(folder).OrderBy(d => d))
            {
                CatalogItem item = new CatalogItem { Name = Path.GetFileName(sub), Type = ItemTypeEnum.Folder };
                item.Path = path + "/" + item.Name;
                items.Add(item);
                if (recursive)
                {
                    AddChildren(items, sub, item.Path, true);
                }
            }
            foreach (string report in Directory.GetFiles(folder, "*.rdl").OrderBy(f => f))
            {
                string name = Path.GetFileNameWithoutExtension(report);
                items.Add(new CatalogItem { Name = name, Path = path + "/" + name, Type = ItemTypeEnum.Report });
            }
        }
    }

    /// <summary>
    /// A folder or report of the catalog.
    /// </summary>
    public class CatalogItem
    {
        public string Name;
        public string Path;
        public ItemTypeEnum Type;
    }

    /// <summary>
    /// The kinds of catalog items.
    /// </summary>
    public enum ItemTypeEnum
    {
        Unknown,
        Folder,
        Report,
        Resource,
        LinkedReport,
        DataSource,
        Model
    }

    /// <summary>
    /// The server information returned with each call.
    /// </summary>
    public class ServerInfoHeader
    {
        public string ReportServerVersionNumber;
        public string ReportServerEdition;
    }
}
