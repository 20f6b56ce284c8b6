/*
 * Uploads a mail's attachments into a document library on the SharePoint site of the team project
 * linked to the mail's folder. DeserializeAction and SerializeAction carry the destination path
 * and the extension filter to and from an XML element. DoAction finds the folder's link and asks
 * the team project collection for the Wss base site URL. It then saves each matching attachment to
 * the temp folder, uploads its bytes with a Title set to the file name, and deletes the temp copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using System.Xml.Linq;
using System.IO;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Server;
using Outlook.WorkItems.Extension.Managers.TeamPortal;

namespace Outlook.WorkItems.Extension.Managers.TeamProjectManager
{
    public class UploadAttachmentsAction : IAction<MailItem>
    {
        public UploadAttachmentsAction()
        {
            DestinationPath = "";
            FileExtensions = "";
        }

        public string DestinationPath { get; set; }

        public string FileExtensions { get; set; }

        #region IAction<MailItem> Membres

        /// <summary>
        /// destinationPath is required, since reading Value on a missing attribute throws; without
        /// fileExtensions the filter keeps its empty default.
        /// </summary>
        public void DeserializeAction(XElement action)
        {
            DestinationPath = action.Attribute("destinationPath").Value;
            if (action.Attribute("fileExtensions") != null)
            {
                FileExtensions = action.Attribute("fileExtensions").Value;          
            }
        }

        public void DoAction(MailItem item)
        {
            if (item == null) return;
            // The containing folder's entry ID is the key; mails in folders with no team project
            // link are left alone.
            MAPIFolder folder = (MAPIFolder)item.Parent;
            if (TeamProjectLinksManager.ContainsTeamProjectLink(folder.EntryID))
            {
                TeamProjectLink tpl = TeamProjectLinksManager.GetTeamProjectLink(folder.EntryID);

                // Get web site address
                TfsTeamProjectCollection tfs = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(tpl.TeamServerUri));
                IRegistration registration = (IRegistration)tfs.GetService(typeof(IRegistration));
                RegistrationEntry[] regEntries = registration.GetRegistrationEntries("Wss");

                string webSiteAdd = null;
                // Reads only the first Wss registration entry; if several interfaces are named
                // BaseSiteUrl the last wins, and if none is, webSiteAdd stays null and the site
                // URL becomes just "/" plus the project name.
                foreach (ServiceInterface interf in regEntries[0].ServiceInterfaces)
                {
                    if (interf.Name == "BaseSiteUrl")
                        webSiteAdd = interf.Url;
                }

                string webSiteContentURL = webSiteAdd + "/" + tpl.TeamProjectName;
                string url = webSiteContentURL + "/_vti_bin/Lists.asmx";

                // For example "pdf, docx" gives "pdf" and " docx", and after trimming these match
                // names ending in ".pdf" or ".docx". EndsWith is case-sensitive, so "A.PDF" does
                // not match. An empty filter uploads every attachment.
                string[] extensions = FileExtensions.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                foreach (Attachment att in item.Attachments)
                {
                    bool upload = false;
                    if (extensions == null || extensions.Length == 0)
                        upload = true;
                    else
                        upload = extensions.Where(ex => att.FileName.EndsWith("." + ex.Trim())).Any();

                    if (upload)
                    {
                        // Save attachments to disk
                        string tmpFolder = Path.GetFullPath(Path.GetTempPath());
                        string tmpFilePath = Path.GetFullPath(Path.Combine(tmpFolder, Path.GetFileName(att.FileName)));
                        // GetFileName drops any directory part of the attachment name, and this
                        // check skips any attachment whose resolved path would fall outside the
                        // temp folder or be the folder itself.
                        if (!tmpFilePath.StartsWith(tmpFolder, StringComparison.OrdinalIgnoreCase) || tmpFilePath.Length <= tmpFolder.Length)
                            continue;
                        att.SaveAsFile(tmpFilePath);

                        // Upload the file to the destination folder
                        string destFolder = DestinationPath;
                        Dictionary<string, object> metadata = new Dictionary<string, object>();
                        metadata.Add("Title", att.FileName);
                        string destFullPath = webSiteContentURL + destFolder.Substring(destFolder.IndexOf('/', 7), destFolder.Length - destFolder.IndexOf('/', 7));
                        destFullPath = destFullPath + "/" + att.FileName;
                        DocLibHelper.Upload(destFullPath, File.ReadAllBytes(tmpFilePath), metadata);
                        File.Delete(tmpFilePath);
                    }
                }
            }      
        }

        /// <summary>
        /// Writes both attributes, including an empty fileExtensions, in the shape
        /// DeserializeAction reads back.
        /// </summary>
        public XNode SerializeAction()
        {
            return new XElement("UploadAttachmentsAction",
                new XAttribute("destinationPath", DestinationPath),
                new XAttribute("fileExtensions", FileExtensions));
        }   

        #endregion
    }
}
