using System.Windows.Forms;
using ReportService2005;

namespace Outlook.WorkItems.Extension.Controls
{
    /// <summary>
    /// A tree node for a report of the report server.
    /// </summary>
    public class ReportNode : TreeNode
    {
        /// <summary>
        /// The catalog item of the report; its Path is the report path on the server.
        /// </summary>
        public CatalogItem ReportItem { get; set; }

        /// <summary>
        /// The URL of the report server.
        /// </summary>
        public string ReportServer { get; set; }

        /// <summary>
        /// The version number of the report server.
        /// </summary>
        public string ReportVersion { get; set; }
    }
}
