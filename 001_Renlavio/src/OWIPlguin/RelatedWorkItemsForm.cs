/*
 * Shows a given list of work items in a details list view, one row per item with its Id, type
 * name, title and state. Each row's Tag keeps the WorkItem itself so code reading the selection
 * can get it back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;

namespace OWIPlguin
{
    internal partial class RelatedWorkItemsForm : Form
    {
        public RelatedWorkItemsForm()
        {
            InitializeComponent();
        }

        public RelatedWorkItemsForm(List<WorkItem> workItems)
            : this()
        {
            foreach (WorkItem wi in workItems)
            {
                ListViewItem item = new ListViewItem(wi.Id.ToString());
                item.SubItems.Add(wi.Type.Name);
                item.SubItems.Add(wi.Title);
                item.SubItems.Add(wi.State);

                item.Tag = wi;
                listView1.Items.Add(item);
            }
        }
    }
}
