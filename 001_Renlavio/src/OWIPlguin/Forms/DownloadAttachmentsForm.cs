/*
 * Maps a ticked portal document to its path under the team portal's base site URL and to the name
 * of the server root it sits under, and stores the pair for the base download dialog.
 */
using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Server;

namespace OWIPlguin.Forms
{
    /// <summary>
    /// The older name of <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.DownloadAttachmentsForm"/>,
    /// whose <see cref="global::Outlook.WorkItems.Extension.Addin.Forms.DownloadAttachmentsForm.WssDocumentsToDownload"/>
    /// holds: the document's path under the portal's base site URL, the name of its server.
    /// </summary>
    public class DownloadAttachmentsForm : global::Outlook.WorkItems.Extension.Addin.Forms.DownloadAttachmentsForm
    {
        protected override void AddDocument(TreeNode node)
        {
            // Climbs to the root node: the root's Tag holds the collection URL as a string and its
            // Text holds the server name used below.
            TreeNode server = node;
            for (; server.Parent != null; server = server.Parent)
            {
            }
            // Asks the collection's registration service for the "Wss" entries and takes the first
            // one, so an empty result throws here.
            IRegistration registration = (IRegistration)TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri((string)server.Tag)).GetService(typeof(IRegistration));
            foreach (ServiceInterface serviceInterface in registration.GetRegistrationEntries("Wss")[0].ServiceInterfaces)
            {
                if (serviceInterface.Name == "BaseSiteUrl")
                {
                    // The trailing slash makes the base a folder. With base sites/ and document
                    // sites/Proj/Docs/a%20b.doc the relative URI is Proj/Docs/a%20b.doc, which is
                    // unescaped to Proj/Docs/a b.doc. Without the slash, the last base segment
                    // would stay in the path.
                    Uri relative = new Uri(serviceInterface.Url.TrimEnd('/') + "/").MakeRelativeUri(new Uri((string)node.Tag));
                    // This is an indexer assignment, so a document added twice keeps one entry,
                    // with the last server name.
                    WssDocumentsToDownload[Uri.UnescapeDataString(relative.ToString())] = server.Text;
                }
            }
        }
    }
}
