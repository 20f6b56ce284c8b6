using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.TeamFoundation.WorkItemTracking.Client;
using Outlook.WorkItems.Extension.Managers.TeamProjectManager;
using Renlavio.Outlook.WorkItems.Extension;

namespace Outlook.WorkItems.Extension.Addin.Forms
{
    using Outlook = Microsoft.Office.Interop.Outlook;

    /// <summary>
    /// Pairs each field of a work item type with a field of an Outlook item or a static value.
    /// </summary>
    internal partial class DefineMappingForm : Form
    {
        private WorkItemType m_type;

        /// <summary>
        /// The mapping given, replaced on OK by the rows that name an item field or a value.
        /// </summary>
        public WorkItemMapping Mapping { get; private set; }

        /// <summary>
        /// Maps the fields of a mail.
        /// </summary>
        public DefineMappingForm(WorkItemType type, Outlook.Application app, WorkItemMapping mapping)
            : this(type, app, mapping, true, true)
        {
        }

        /// <param name="mailFields">true: lists the fields of a mail; false: those of the item open in the active inspector.</param>
        /// <param name="requireField">not read here: the link dialogs refuse an empty mapping on their own OK.</param>
        public DefineMappingForm(WorkItemType type, Outlook.Application app, WorkItemMapping mapping, bool mailFields, bool requireField)
        {
            InitializeComponent();
            m_type = type;
            Mapping = mapping;
            Text += " - " + type.Name;

            object item = mailFields ? app.CreateItem(Outlook.OlItemType.olMailItem) : app.ActiveInspector().CurrentItem;
            Outlook.ItemProperties properties = item is Outlook.MailItem ? ((Outlook.MailItem)item).ItemProperties
                : item is Outlook.AppointmentItem ? ((Outlook.AppointmentItem)item).ItemProperties
                : ((Outlook.TaskItem)item).ItemProperties;
            List<MailFieldItem> itemFields = new List<MailFieldItem>();
            itemFields.Add(new MailFieldItem());
            foreach (Outlook.ItemProperty property in properties)
            {
                itemFields.Add(new MailFieldItem() { ItemProperty = property });
            }
            colItemField.DisplayMember = "Name";
            colItemField.ValueMember = "Name";
            colItemField.DataSource = itemFields;

            foreach (FieldDefinition field in type.FieldDefinitions)
            {
                MappingField mf = mapping != null && mapping.MappingFields != null ? mapping.MappingFields.Find(f => f.WIFieldName == field.Name) : null;
                string itemField = mf != null && itemFields.Exists(f => f.Name == mf.MessageFieldName) ? mf.MessageFieldName : "";
                gridMapping.Rows.Add(field.Name, itemField, mf != null ? mf.StaticValue : "");
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            gridMapping.EndEdit();
            List<MappingField> fields = new List<MappingField>();
            foreach (DataGridViewRow row in gridMapping.Rows)
            {
                string itemField = row.Cells[1].Value as string ?? "";
                string value = row.Cells[2].Value as string ?? "";
                if (itemField.Length > 0 || value.Length > 0)
                {
                    fields.Add(new MappingField() { WIFieldName = (string)row.Cells[0].Value, MessageFieldName = itemField, StaticValue = value });
                }
            }
            Mapping = new WorkItemMapping() { WorkItemType = m_type.Name, MappingFields = fields };
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
