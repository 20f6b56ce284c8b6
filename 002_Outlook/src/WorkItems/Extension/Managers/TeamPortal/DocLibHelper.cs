namespace Outlook.WorkItems.Extension.Managers.TeamPortal
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Xml;

    using OWIPlguin.WSSTeam;

    /// <summary>
    /// Puts documents into the document libraries of the team portal.
    /// </summary>
    internal static class DocLibHelper
    {
        #region Methods

        /// <summary>
        /// Puts a document on the portal and sets its metadata through the list service of its site.
        /// </summary>
        /// <param name="url"> the document's address: site/library/folders/file name. The folders must exist. </param>
        /// <param name="content"> the document's content. </param>
        /// <param name="metadata"> the list fields to set on the document, by field name (e.g. "Title"). </param>
        internal static void Upload(string url, byte[] content, Dictionary<string, object> metadata)
        {
            Uri fileUri = new Uri(url);
            using (WebClient client = new WebClient())
            {
                client.UseDefaultCredentials = true;
                client.UploadData(fileUri, "PUT", content);
            }

            using (Lists lists = new Lists())
            {
                lists.Credentials = CredentialCache.DefaultCredentials;

                // The site is the nearest folder above the file whose list service has a library holding the file.
                for (Uri site = new Uri(fileUri, "."); site.AbsolutePath != "/"; site = new Uri(site, ".."))
                {
                    lists.Url = UriUtility.Combine(site, "_vti_bin/Lists.asmx", false).AbsoluteUri;
                    XmlNode collection;
                    try
                    {
                        collection = lists.GetListCollection();
                    }
                    catch (WebException)
                    {
                        continue;
                    }

                    XmlElement list = collection.ChildNodes.OfType<XmlElement>().FirstOrDefault(
                        l => fileUri.AbsoluteUri.StartsWith(new Uri(l.GetAttribute("RootFolder")).AbsoluteUri.TrimEnd('/') + "/", StringComparison.OrdinalIgnoreCase));
                    if (list != null)
                    {
                        SetMetadata(lists, list.GetAttribute("Title"), fileUri.AbsoluteUri, metadata);
                        return;
                    }
                }
            }

            throw new ArgumentException("No document library of the portal holds " + url, "url");
        }

        /// <summary>
        /// Sends one Update of the document's fields to the list.
        /// </summary>
        private static void SetMetadata(Lists lists, string listName, string fileUrl, Dictionary<string, object> metadata)
        {
            XmlDocument document = new XmlDocument();
            XmlElement batch = document.CreateElement("Batch");
            batch.SetAttribute("OnError", "Continue");
            XmlElement method = document.CreateElement("Method");
            method.SetAttribute("ID", "1");
            method.SetAttribute("Cmd", "Update");
            batch.AppendChild(method);
            foreach (KeyValuePair<string, object> field in new[] { new KeyValuePair<string, object>("FileRef", fileUrl) }.Concat(metadata))
            {
                XmlElement element = document.CreateElement("Field");
                element.SetAttribute("Name", field.Key);
                element.InnerText = Convert.ToString(field.Value, CultureInfo.InvariantCulture);
                method.AppendChild(element);
            }

            XmlNode code = lists.UpdateListItems(listName, batch).SelectSingleNode("//*[local-name()='ErrorCode']");
            if (code != null && code.InnerText != "0x00000000")
            {
                throw new InvalidOperationException("The portal refused the metadata of " + fileUrl + ": " + code.InnerText);
            }
        }

        #endregion
    }
}
