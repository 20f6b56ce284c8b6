using System;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.Server;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using OWIPlguin.WSSTeam;
using ReportService2005;

namespace Outlook.WorkItems.Extension.Controls
{
    /// <summary>
    /// A tree of the registered team servers and their team projects, with the projects' portal
    /// documents, stored queries and reports as the Show properties ask.
    /// </summary>
    public partial class TeamTreeView : UserControl
    {
        #region Constructor

        public TeamTreeView()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Shows a check box on every node.
        /// </summary>
        public bool ShowCheckBoxes
        {
            get { return treeView1.CheckBoxes; }
            set { treeView1.CheckBoxes = value; }
        }

        /// <summary>
        /// Adds a "Documents" node with the portal's document libraries and their folders.
        /// </summary>
        public bool ShowDocumentLibrairies { get; set; }

        /// <summary>
        /// Adds the files of the document libraries and folders.
        /// </summary>
        public bool ShowFile { get; set; }

        /// <summary>
        /// Adds a "Work Item Queries" node with the project's stored queries.
        /// </summary>
        public bool ShowQuery { get; set; }

        /// <summary>
        /// Adds a "Reports" node with the project's reports as <see cref="ReportNode"/>s.
        /// </summary>
        public bool ShowReport { get; set; }

        /// <summary>
        /// Checking or unchecking a node does the same to its children.
        /// </summary>
        public bool CheckChildNode { get; set; }

        /// <summary>
        /// The only team project shown; null shows every project.
        /// </summary>
        public string TeamProjectName { get; set; }

        #endregion

        #region Public API

        /// <summary>
        /// Fills treeView1. Server nodes: Tag = server URI (string); project nodes: Tag = the
        /// Project; library, folder and document nodes: Tag = their file URL (string); query
        /// nodes: Tag = the StoredQuery.
        /// </summary>
        public void InitTreeView()
        {
            treeView1.BeginUpdate();
            try
            {
                treeView1.Nodes.Clear();
                foreach (RegisteredProjectCollection server in RegisteredTfsConnections.GetProjectCollections())
                {
                    AddServer(server.Name, server.Uri);
                }
            }
            finally
            {
                treeView1.EndUpdate();
            }
        }

        #endregion

        #region Implementation

        private void AddServer(string name, Uri uri)
        {
            TfsTeamProjectCollection tfs = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(uri);
            WorkItemStore store = (WorkItemStore)tfs.GetService(typeof(WorkItemStore));
            IRegistration registration = (IRegistration)tfs.GetService(typeof(IRegistration));
            TreeNode serverNode = treeView1.Nodes.Add(name);
            serverNode.Tag = uri.ToString();
            foreach (Project project in store.Projects)
            {
                if (TeamProjectName != null && project.Name != TeamProjectName)
                {
                    continue;
                }
                TreeNode projectNode = serverNode.Nodes.Add(project.Name);
                projectNode.Tag = project;
                if (ShowDocumentLibrairies)
                {
                    AddLibraries(projectNode.Nodes.Add("Documents"), GetServiceUrl(registration, "Wss", "BaseSiteUrl") + "/" + project.Name);
                }
                if (ShowQuery)
                {
                    TreeNode queriesNode = projectNode.Nodes.Add("Work Item Queries");
                    foreach (StoredQuery query in project.StoredQueries)
                    {
                        queriesNode.Nodes.Add(query.Name).Tag = query;
                    }
                }
                if (ShowReport)
                {
                    AddReports(projectNode.Nodes.Add("Reports"), registration, project.Name);
                }
                projectNode.Expand();
            }
            serverNode.Expand();
        }

        private void AddLibraries(TreeNode parent, string siteUrl)
        {
            using (Lists lists = new Lists())
            {
                lists.Url = siteUrl + "/_vti_bin/Lists.asmx";
                lists.Credentials = CredentialCache.DefaultCredentials;
                foreach (XmlElement list in lists.GetListCollection().SelectNodes("//*[local-name()='List'][@BaseType='1']"))
                {
                    TreeNode libraryNode = parent.Nodes.Add(list.GetAttribute("Title"));
                    libraryNode.Tag = list.GetAttribute("RootFolder");
                    AddItems(lists, libraryNode, libraryNode.Text, "");
                }
            }
        }

        /// <summary>
        /// Adds the sub folders (and, with ShowFile, the files) of the library folder
        /// <paramref name="folder"/>, a path relative to the library.
        /// </summary>
        private void AddItems(Lists lists, TreeNode parent, string listName, string folder)
        {
            XmlDocument document = new XmlDocument();
            XmlElement options = document.CreateElement("QueryOptions");
            options.AppendChild(document.CreateElement("Folder")).InnerText = folder;
            foreach (XmlElement row in lists.GetListItems(listName, null, null, null, null, options, null).SelectNodes("//*[local-name()='row']"))
            {
                bool isFolder = row.GetAttribute("FSObjType") == "1";
                if (isFolder || ShowFile)
                {
                    TreeNode node = parent.Nodes.Add(row.GetAttribute("FileLeafRef"));
                    node.Tag = row.GetAttribute("EncodedAbsUrl");
                    if (isFolder)
                    {
                        AddItems(lists, node, listName, (folder + "/" + node.Text).TrimStart('/'));
                    }
                }
            }
        }

        private void AddReports(TreeNode parent, IRegistration registration, string projectName)
        {
            using (ReportingService2005 service = new ReportingService2005())
            {
                service.Url = GetServiceUrl(registration, "Reports", "ReportsService");
                service.Credentials = CredentialCache.DefaultCredentials;
                CatalogItem[] items = service.ListChildren("/" + projectName, true);
                string version = service.ServerInfoHeaderValue.ReportServerVersionNumber;
                string server = GetServiceUrl(registration, "Reports", "BaseReportsUrl");
                foreach (CatalogItem item in items)
                {
                    if (item.Type == ItemTypeEnum.Report)
                    {
                        parent.Nodes.Add(new ReportNode { Text = item.Name, ReportItem = item, ReportServer = server, ReportVersion = version });
                    }
                }
            }
        }

        /// <summary>
        /// The URL of the service interface <paramref name="name"/> of the tool's first
        /// registration entry.
        /// </summary>
        private static string GetServiceUrl(IRegistration registration, string toolId, string name)
        {
            string url = null;
            foreach (ServiceInterface serviceInterface in registration.GetRegistrationEntries(toolId)[0].ServiceInterfaces)
            {
                if (serviceInterface.Name == name)
                {
                    url = serviceInterface.Url;
                }
            }
            return url;
        }

        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (CheckChildNode)
            {
                foreach (TreeNode child in e.Node.Nodes)
                {
                    child.Checked = e.Node.Checked;
                }
            }
        }

        #endregion
    }
}
