using System;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using OWIPlguin;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    /// <summary>
    /// Shows the fields of a work item, read-only or editable; or creates a work item of a chosen
    /// type of a team project.
    /// </summary>
    public partial class WIViewerForm : Form
    {
        private WorkItem m_workItem;
        private bool m_save;

        /// <summary>
        /// Shows <paramref name="workItem"/> read-only.
        /// </summary>
        public WIViewerForm(WorkItemStore store, WorkItem workItem)
            : this(store, workItem, false)
        {
        }

        /// <summary>
        /// Shows <paramref name="workItem"/>; when editable, OK writes the edited fields into it
        /// and the caller saves it.
        /// </summary>
        public WIViewerForm(WorkItemStore store, WorkItem workItem, bool editable)
        {
            InitializeComponent();
            cbTypes.Items.Add(workItem.Type.Name);
            cbTypes.SelectedIndex = 0;
            cbTypes.Enabled = false;
            grid.ReadOnly = !editable;
            ShowWorkItem(workItem);
        }

        /// <summary>
        /// Creates a work item of the type chosen among those of the project; OK saves it.
        /// </summary>
        public WIViewerForm(WorkItemStore store, string projectName)
        {
            InitializeComponent();
            m_save = true;
            foreach (WorkItemType type in store.Projects[projectName].WorkItemTypes)
            {
                cbTypes.Items.Add(new WorkItemTypeItem(type));
            }
            cbTypes.SelectedIndexChanged += delegate
            {
                ShowWorkItem(((WorkItemTypeItem)cbTypes.SelectedItem).WorkItemType.NewWorkItem());
            };
            if (cbTypes.Items.Count > 0)
            {
                cbTypes.SelectedIndex = 0;
            }
        }

        private void ShowWorkItem(WorkItem workItem)
        {
            m_workItem = workItem;
            Text = workItem.Id > 0 ? "Work Item " + workItem.Id : "New Work Item";
            grid.Rows.Clear();
            foreach (Field field in workItem.Fields)
            {
                grid.Rows[grid.Rows.Add(field.Name, Convert.ToString(field.Value))].Tag = field;
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                grid.EndEdit();
                foreach (DataGridViewRow row in grid.Rows)
                {
                    Field field = (Field)row.Tag;
                    string text = Convert.ToString(row.Cells[1].Value);
                    if (!grid.ReadOnly && text != Convert.ToString(field.Value))
                    {
                        FieldType type = m_workItem.Type.FieldDefinitions[field.Name].FieldType;
                        field.Value = text.Length == 0 ? null
                            : type == FieldType.DateTime ? DateTime.Parse(text)
                            : type == FieldType.Integer ? (object)int.Parse(text) : text;
                    }
                }
                if (m_save)
                {
                    m_workItem.Save();
                }
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                SelectWorkItemForm.ShowError(ex);
            }
        }
    }
}
