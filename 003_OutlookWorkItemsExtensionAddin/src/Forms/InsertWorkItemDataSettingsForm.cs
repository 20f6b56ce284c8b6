using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.TeamFoundation.Client;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// Chooses work items of a team project (by id or from a stored query) and the fields of them
    /// to insert into a mail.
    /// </summary>
    public partial class InsertWorkItemDataSettingsForm : Form
    {
        public InsertWorkItemDataSettingsForm()
            : this(null)
        {
        }

        /// <summary>
        /// Shows only the project <paramref name="projectName"/> (every project when null).
        /// </summary>
        protected InsertWorkItemDataSettingsForm(string projectName)
        {
            InitializeComponent();
            try
            {
                teamTreeView.TeamProjectName = projectName;
                teamTreeView.ShowQuery = true;
                teamTreeView.treeView1.AfterSelect += treeView1_AfterSelect;
                teamTreeView.InitTreeView();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }

        /// <summary>
        /// The store of the server of the last chosen project or query.
        /// </summary>
        public WorkItemStore WorkItemStore { get; protected set; }

        /// <summary>
        /// The URI of that server.
        /// </summary>
        public string ServerUri { get; private set; }

        /// <summary>
        /// The ticked work items.
        /// </summary>
        public List<WorkItem> SelectedWorkItems
        {
            get { return lvWorkItems.CheckedItems.Cast<ListViewItem>().Select(i => (WorkItem)i.Tag).ToList(); }
        }

        /// <summary>
        /// The ticked fields, each taken from the first ticked work item that has it.
        /// </summary>
        public List<Field> FieldsToInsert
        {
            get
            {
                List<WorkItem> workItems = SelectedWorkItems;
                return lstFields.CheckedItems.Cast<string>()
                    .Select(name => workItems.Where(w => w.Fields.Contains(name)).Select(w => w.Fields[name]).FirstOrDefault())
                    .Where(f => f != null).ToList();
            }
        }

        /// <summary>
        /// Whether the work items' attachments are attached to the mail too.
        /// </summary>
        public bool AttachWorkItemAttachment
        {
            get { return chkAttachments.Checked; }
        }

        private void AddWorkItem(WorkItem workItem, bool check)
        {
            lvWorkItems.Items.Add(new ListViewItem(new[] { workItem.Id.ToString(), workItem.Title }) { Tag = workItem, Checked = check });
            foreach (Field field in workItem.Fields)
            {
                if (!lstFields.Items.Contains(field.Name))
                {
                    lstFields.Items.Add(field.Name, field.Name == "ID" || field.Name == "Title");
                }
            }
        }

        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                // Levels: server (Tag: URI), project, "Work Item Queries", query (Tag: StoredQuery).
                TreeNode node = e.Node;
                for (; node.Parent != null; node = node.Parent)
                {
                }
                if (ServerUri != (string)node.Tag)
                {
                    ServerUri = (string)node.Tag;
                    WorkItemStore = TfsTeamProjectCollectionFactory.GetTeamProjectCollection(new Uri(ServerUri)).GetService<WorkItemStore>();
                }
                StoredQuery query = e.Node.Tag as StoredQuery;
                if (query != null)
                {
                    lvWorkItems.Items.Clear();
                    foreach (WorkItem workItem in SelectWorkItemForm.RunQuery(WorkItemStore, e.Node.Parent.Parent.Text, query))
                    {
                        AddWorkItem(workItem, false);
                    }
                }
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            try
            {
                AddWorkItem(WorkItemStore.GetWorkItem(int.Parse(txtId.Text)), true);
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (lvWorkItems.CheckedItems.Count == 0 || lstFields.CheckedItems.Count == 0)
            {
                MessageBox.Show("Tick at least one work item and one field.");
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
