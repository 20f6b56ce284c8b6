// Stands in for the team portal's list web service proxy (Lists.asmx, settings key OWIPlguin_WSSTeam_Lists).
// A site is a folder holding a _vti_bin folder; its other top-level folders are document libraries.
// Document metadata is kept in <site>/_vti_bin/metadata.xml: <Metadata><Item Ref="Library/sub/file" Title="..."/></Metadata>.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml;
using System.Xml.Linq;

namespace OWIPlguin.WSSTeam
{
    /// <summary>
    /// The list service of a portal site over the site's folder.
    /// </summary>
    public class Lists : IDisposable
    {
        /// <summary>
        /// The service address, &lt;site&gt;/_vti_bin/Lists.asmx.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Accepted, unused.
        /// </summary>
        public ICredentials Credentials { get; set; }

        /// <summary>
        /// Lists the document libraries of the site.
        /// </summary>
        public XmlNode GetListCollection()
        {
            string site = SiteFolder();
            return ToNode(new XElement("Lists",
                Directory.GetDirectories(site).Select(Path.GetFileName).Where(n => !n.StartsWith("_")).OrderBy(n => n)
                    .Select(n => new XElement("List", new XAttribute("Title", n), new XAttribute("BaseType", "1"),
                        new XAttribute("RootFolder", new Uri(Path.Combine(site, n)).AbsoluteUri)))));
        }

        /// <summary>
        /// Lists the files and folders directly in the library, or in the folder (relative to the library) that
        /// queryOptions names in &lt;Folder&gt;.
        /// </summary>
        public XmlNode GetListItems(string listName, string viewName, XmlNode query, XmlNode viewFields, string rowLimit, XmlNode queryOptions, string webID)
        {
            // The viewName, query, viewFields, rowLimit and webID arguments are ignored here, so
            // every entry of the folder comes back. The real service filters, picks fields and
            // limits rows by them.
            string site = SiteFolder();
            string folder = LibraryFolder(site, listName);
            XmlNode sub = queryOptions == null ? null : queryOptions.SelectSingleNode("descendant-or-self::Folder");
            if (sub != null && sub.InnerText.Trim('/').Length > 0)
            {
                folder = Path.Combine(folder, sub.InnerText.Trim('/'));
            }
            XElement metadata = LoadMetadata(site);
            // Rows here are plain row elements straight under listitems, with unprefixed
            // attributes. The real service nests z:row elements, whose field names carry an ows_
            // prefix, inside an rs:data element.
            return ToNode(new XElement("listitems",
                Directory.GetFileSystemEntries(folder).OrderBy(p => p).Select(p =>
                {
                    XElement item = FindItem(metadata, site, p);
                    XElement row = new XElement("row", new XAttribute("FileLeafRef", Path.GetFileName(p)),
                        new XAttribute("FSObjType", Directory.Exists(p) ? "1" : "0"),
                        new XAttribute("EncodedAbsUrl", new Uri(p).AbsoluteUri),
                        new XAttribute("Title", Path.GetFileName(p)));
                    foreach (XAttribute field in item == null ? new XAttribute[0] : item.Attributes().Where(a => a.Name != "Ref"))
                    {
                        row.SetAttributeValue(field.Name, field.Value);
                    }
                    return row;
                })));
        }

        /// <summary>
        /// Stores the Field values of each Method of the Batch as the metadata of the document its FileRef
        /// (file URL) names.
        /// </summary>
        public XmlNode UpdateListItems(string listName, XmlNode updates)
        {
            string site = SiteFolder();
            string library = LibraryFolder(site, listName) + Path.DirectorySeparatorChar;
            XElement metadata = LoadMetadata(site);
            XElement results = new XElement("Results");
            // Every Method is applied as an update of the document its FileRef names, whatever its
            // Cmd says. The real service creates, updates or deletes according to Cmd.
            foreach (XmlElement method in updates.SelectNodes("descendant-or-self::Method"))
            {
                XmlNode fileRef = method.SelectSingleNode("Field[@Name='FileRef']");
                string path = fileRef == null ? null : new Uri(fileRef.InnerText).LocalPath;
                string code = "0x00000000";
                if (path == null || !path.StartsWith(library) || !File.Exists(path))
                {
                    code = "0x81020016";
                }
                else
                {
                    XElement item = FindItem(metadata, site, path);
                    if (item == null)
                    {
                        item = new XElement("Item", new XAttribute("Ref", Relative(site, path)));
                        metadata.Add(item);
                    }
                    foreach (XmlElement field in method.SelectNodes("Field[@Name!='FileRef']"))
                    {
                        item.SetAttributeValue(XmlConvert.EncodeLocalName(field.GetAttribute("Name")), field.InnerText);
                    }
                }
                results.Add(new XElement("Result", new XAttribute("ID", method.GetAttribute("ID") + "," + method.GetAttribute("Cmd")),
                    new XElement("ErrorCode", code)));
            }
            metadata.Save(Path.Combine(site, "_vti_bin", "metadata.xml"));
            return ToNode(results);
        }

        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {
        }

        private string SiteFolder()
        {
            string site = Path.GetDirectoryName(Path.GetDirectoryName(new Uri(Url).LocalPath));
            if (!Directory.Exists(Path.Combine(site, "_vti_bin")))
            {
                throw new WebException("The remote server returned an error: (404) Not Found.", WebExceptionStatus.ProtocolError);
            }
            return site;
        }

        private static string LibraryFolder(string site, string listName)
        {
            string folder = Path.Combine(site, listName);
            if (listName.StartsWith("_") || !Directory.Exists(folder))
            {
                throw new ArgumentException("List does not exist: " + listName, "listName");
            }
            return folder;
        }

        private static XElement LoadMetadata(string site)
        {
            string file = Path.Combine(site, "_vti_bin", "metadata.xml");
            return File.Exists(file) ? XElement.Load(file) : new XElement("Metadata");
        }

        private static XElement FindItem(XElement metadata, string site, string path)
        {
            string reference = Relative(site, path);
            return metadata.Elements("Item").FirstOrDefault(i => (string)i.Attribute("Ref") == reference);
        }

        private static string Relative(string site, string path)
        {
            return path.Substring(site.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
        }

        private static XmlNode ToNode(XElement element)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(element.ToString());
            return document.DocumentElement;
        }
    }
}
