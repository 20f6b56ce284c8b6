/*
 * Drives two controls from the Controls library directly, without starting the add-in. The first
 * is the alert settings dialog, opened through AlertSettings.ShowDialog; the second is a
 * TeamTreeView built in code. The alert test opens the dialog three times against one sandbox
 * server: it checks address validation, that choices are kept between openings and written to
 * subscriptions.xml, and that an unknown server brings up an ErrorForm. The tree test checks the
 * node layout under the project and that ticking a node ticks its descendants.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Controls;
using Xunit;

namespace Outlook.WorkItems.Extension.Tests
{
    /// <summary>
    /// The Controls library: the alerts dialog and the team tree.
    /// </summary>
    public class ControlsTests
    {
        private static DataGridViewRow Row(Form alerts, int index)
        {
            // No cell is left in edit, so the values set here stay as a user's clicks would.
            alerts.Find<DataGridView>("m_grid").CurrentCell = null;
            return alerts.Find<DataGridView>("m_grid").Rows[index];
        }

        [Fact]
        public void AlertsAreValidatedSubscribedAndUnsubscribed()
        {
            string server = Sandbox.NewServer();
            WorkItemStore store = new WorkItemStore(ManagersTests.ServerUri);
            // Each answer is registered before the ShowDialog call it answers.
            Dialogs.Answer(alerts =>
            {
                Assert.Equal(5, alerts.Find<DataGridView>("m_grid").Rows.Count);
                Row(alerts, 0).Cells[0].Value = true;
                Assert.Equal("sample.user@team.example", Row(alerts, 0).Cells[2].Value);
                Row(alerts, 1).Cells[0].Value = true;
                // An invalid address puts an ErrorText on the cell, and OK then leaves the dialog
                // visible. Once the row holds two addresses separated by a semicolon, OK is
                // accepted.
                Row(alerts, 1).Cells[2].Value = "not an address";
                Assert.NotEmpty(Row(alerts, 1).Cells[2].ErrorText);
                alerts.Press("m_btnOk");
                Assert.True(alerts.Visible);
                Row(alerts, 1).Cells[2].Value = "qa@team.example; dev@team.example";
                alerts.Press("m_btnOk");
            });
            AlertSettings.ShowDialog("team.example", "Sample", store);

            Dialogs.Answer(alerts =>
            {
                // At the second opening the dialog shows the saved choices again. Unticking row 0
                // then leaves exactly one subscription in subscriptions.xml, the one with two
                // addresses.
                Assert.True((bool)Row(alerts, 0).Cells[0].Value);
                Assert.Equal("qa@team.example; dev@team.example", Row(alerts, 1).Cells[2].Value);
                Row(alerts, 0).Cells[0].Value = false;
                alerts.Press("m_btnOk");
            });
            AlertSettings.ShowDialog("team.example", "Sample", store);
            XElement subscription = XDocument.Load(Path.Combine(server, "subscriptions.xml")).Root.Elements().Single();
            Assert.Equal("qa@team.example; dev@team.example", (string)subscription.Attribute("address"));

            Dialogs.Answer(error =>
            {
                Assert.IsType<ErrorForm>(error);
                error.Press("m_btnClose");
            });
            // A server the sandbox does not know gets an ErrorForm, which the handler closes
            // through m_btnClose.
            AlertSettings.ShowDialog("unknown.example", "Sample", store);
            Assert.Null(Dialogs.Failure);
        }

        [Fact]
        public void TeamTreeShowsDocumentsQueriesAndReports()
        {
            Sandbox.NewServer();
            // All the Show flags are on, so documents, files, queries and reports all appear.
            // CheckChildNode is the setting exercised by the ticking checks at the end.
            var tree = new TeamTreeView { ShowCheckBoxes = true, ShowDocumentLibrairies = true, ShowFile = true, ShowQuery = true, ShowReport = true, CheckChildNode = true, TeamProjectName = "Renlavio.CRMExtensions" };
            tree.CreateControl();
            tree.InitTreeView();

            // The tree has a single server node holding a single project node, whose children are
            // the three groups in this order.
            TreeNode project = tree.treeView1.Nodes.Cast<TreeNode>().Single().Nodes.Cast<TreeNode>().Single();
            TreeNode[] groups = project.Nodes.Cast<TreeNode>().ToArray();
            Assert.Equal(new[] { "Documents", "Work Item Queries", "Reports" }, groups.Select(n => n.Text));
            TreeNode shared = groups[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Shared Documents");
            Assert.Equal(2, groups[0].Nodes.Count);
            // A file node's Tag holds its portal URL with the space encoded, and a query node's
            // Tag holds the StoredQuery.
            Assert.EndsWith("/portal/Renlavio.CRMExtensions/Shared%20Documents/Readme.txt", (string)shared.Nodes.Cast<TreeNode>().Single(n => n.Text == "Readme.txt").Tag);
            Assert.IsType<StoredQuery>(groups[1].Nodes.Cast<TreeNode>().Single(n => n.Text == "Active Bugs").Tag);
            ReportNode report = (ReportNode)groups[2].Nodes.Cast<TreeNode>().Single();
            Assert.Equal("/Renlavio.CRMExtensions/Bugs", report.ReportItem.Path);
            Assert.Equal("2007.100.1600.22", report.ReportVersion);

            // Ticking Shared Documents must tick the nested Specifications folder and its single
            // child. The sibling library Process Guidance stays unticked.
            shared.Checked = true;
            TreeNode folder = shared.Nodes.Cast<TreeNode>().Single(n => n.Text == "Specifications");
            Assert.True(folder.Checked && folder.Nodes.Cast<TreeNode>().Single().Checked);
            Assert.False(groups[0].Nodes.Cast<TreeNode>().Single(n => n.Text == "Process Guidance").Checked);
        }
    }
}
